/*
 * Wraps a managed delegate as a Java IFunction object, so that each Java-side call to Apply runs
 * the delegate and hands its result back to Java.
 */
using System;
using Android.Runtime;
using Java.Lang;

namespace Telerik.XamarinForms.Common.Android
{
    internal class Function<T, TResult> : Java.Lang.Object, Com.Telerik.Android.Common.IFunction
        where T : Java.Lang.Object
        where TResult : Java.Lang.Object
    {
        private readonly Func<T, TResult> function;

        public Function(Func<T, TResult> function)
        {
            this.function = function;
        }

        public Java.Lang.Object Apply(Java.Lang.Object parameter)
        {
            // The untyped Java argument is cast to T before the delegate runs.
            return this.function(parameter.JavaCast<T>());
        }
    }
}
