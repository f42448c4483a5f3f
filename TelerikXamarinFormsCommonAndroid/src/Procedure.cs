/*
 * Wraps a managed action as a Java IProcedure object, so that Java calls to Apply run the action
 * with no result.
 */
using System;
using Android.Runtime;

namespace Telerik.XamarinForms.Common.Android
{
    internal class Procedure<T> : Java.Lang.Object, Com.Telerik.Android.Common.IProcedure 
        where T : Java.Lang.Object
    {
        private readonly Action<T> action;

        public Procedure(Action<T> action)
        {
            this.action = action;
        }

        public void Apply(Java.Lang.Object parameter)
        {

            // The untyped Java argument is cast to T before the action runs.
            this.action(parameter.JavaCast<T>());
        }
    }
}
