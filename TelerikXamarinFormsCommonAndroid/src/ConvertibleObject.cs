namespace Telerik.XamarinForms.Common.Android
{
    /// <summary>
    /// Holds the wrapped Android SDK object.
    /// </summary>
    /// <typeparam name="O">The Java object type</typeparam>
    public class ConvertibleObject<O>
    {
        public ConvertibleObject(O instance)
        {
            this.Instance = instance;
        }

        public O Instance { get; private set; }
    }
}
