/*
 * Wraps a COM object for late-bound access through reflection. It either takes an existing object
 * or creates one from a Type, then forwards method calls and property reads and writes by name
 * with Type.InvokeMember. When no member name is passed, the caller's own member name is used, so
 * a wrapper property named Volume reaches the COM member Volume. A failed creation leaves the
 * wrapper disabled instead of throwing, and any later call on a disabled wrapper throws
 * InvalidOperationException.
 */
using System;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace YukkuriMovieMaker.Interop.CeVIO
{
    public class COMWrapper
    {
        readonly Type? type;
        readonly object? instance;

        public bool IsEnabled => instance != null && type != null;

        public COMWrapper(object comObject)
        {
            this.type = comObject.GetType();
            instance = comObject;
        }

        /// <summary>
        /// A null type leaves instance null, as does a COMException, FileNotFoundException or
        /// ArgumentException during creation, so IsEnabled reports false; the type field may still
        /// be set.
        /// </summary>
        public COMWrapper(Type? type, params object?[] args)
        {
            if (type == null)
                return;

            try
            {
                this.type = type;
                instance = Activator.CreateInstance(type, args);
            }
            catch (COMException)
            {
                instance = null;
                return;
            }
            catch (System.IO.FileNotFoundException)
            {
                instance = null;
                return;
            }
            catch (ArgumentException)
            {
                instance = null;
                return;
            }
        }

        /// <summary>
        /// Exceptions thrown inside the COM member reach the caller wrapped in
        /// TargetInvocationException.
        /// </summary>
        public object? InvokeMethod(object[]? args, [CallerMemberName] string? methodName = null)
        {
            if(string.IsNullOrEmpty(methodName))
                throw new ArgumentNullException(nameof(methodName));
            if(instance == null || type == null)
                throw new InvalidOperationException();

            return type.InvokeMember(methodName, BindingFlags.InvokeMethod, Type.DefaultBinder, instance, args);
        }

        public void SetProperty(object? value, [CallerMemberName] string? propertyName = null)
        {
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException(nameof(propertyName));
            if (instance == null || type == null)
                throw new InvalidOperationException();

            type.InvokeMember(propertyName, BindingFlags.SetProperty, Type.DefaultBinder, instance, new object?[] { value });
        }

        public object? GetProperty([CallerMemberName] string? propertyName = null)
        {
            if (string.IsNullOrEmpty(propertyName))
                throw new ArgumentNullException(nameof(propertyName));
            if (instance == null || type == null)
                throw new InvalidOperationException();

            return type.InvokeMember(propertyName, BindingFlags.GetProperty, Type.DefaultBinder, instance, new object[] { });
        }
    }
}
