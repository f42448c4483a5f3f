using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace Telerik.XamarinForms.Common.Android
{
    /// <summary>
    /// This class is responsible to wrap and Android SDK object into C# object.
    /// </summary>
    /// <typeparam name="O">The Java object type</typeparam>
	public class ConvertibleObjectNotify<O> : ConvertibleObject<O>, INotifyPropertyChanged 
        {
        public ConvertibleObjectNotify(O instance) : base(instance)
        {
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The caller's member name is filled in by the compiler, so a property setter can call
        /// this with no argument.
        /// </summary>
        protected void OnPropertyCanged([CallerMemberName]string propertyName = null)
        {
            // Copying the delegate to a local first means a handler removed on another thread
            // between the check and the call cannot cause a null invocation.
            var propertyChanged = PropertyChanged;
            if (propertyChanged != null)
            {
                propertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
