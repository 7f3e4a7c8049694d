// Stand-in for Unity's AndroidJavaObject/AndroidJavaClass: instead of calling into Java, the class
// name picks the C# class of that full name in stubs/Java, and calls go to it by reflection.
using System;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// A "Java" object: an instance (or, for AndroidJavaClass, the static side) of a stand-in class.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        private readonly Type _type;
        private object _target;

        public AndroidJavaObject(string className, params object[] args)
        {
            _type = FindClass(className);
            _target = Activator.CreateInstance(_type, Unwrap(args));
        }

        protected AndroidJavaObject(Type inType, object inTarget)
        {
            _type = inType;
            _target = inTarget;
        }

        public void Call(string methodName, params object[] args)
        {
            Invoke(methodName, _target, args);
        }

        public T Call<T>(string methodName, params object[] args)
        {
            return Convert<T>(Invoke(methodName, _target, args));
        }

        public T GetStatic<T>(string fieldName)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
            FieldInfo field = _type.GetField(fieldName, flags);
            if (field != null)
            {
                return Convert<T>(field.GetValue(null));
            }
            PropertyInfo property = _type.GetProperty(fieldName, flags);
            if (property == null)
            {
                throw new Exception("java.lang.NoSuchFieldError: " + _type.FullName + "." + fieldName);
            }
            return Convert<T>(property.GetValue(null));
        }

        public void Dispose()
        {
            _target = null;
        }

        /// <summary>
        /// Takes the first public method with the requested name and argument count, without
        /// matching argument types as Unity's JNI signature lookup does, and an exception thrown
        /// inside the call is rethrown unchanged rather than arriving as an AndroidJavaException as
        /// in Unity.
        /// </summary>
        private object Invoke(string inMethodName, object inTarget, object[] inArgs)
        {
            object[] args = Unwrap(inArgs);
            BindingFlags flags = BindingFlags.Public | (inTarget == null ? BindingFlags.Static : BindingFlags.Instance);
            foreach (MethodInfo method in _type.GetMethods(flags))
            {
                if (method.Name == inMethodName && method.GetParameters().Length == args.Length)
                {
                    try
                    {
                        return method.Invoke(inTarget, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                    }
                }
            }
            throw new Exception("java.lang.NoSuchMethodError: " + _type.FullName + "." + inMethodName);
        }

        private static T Convert<T>(object inValue)
        {
            if (typeof(T) == typeof(AndroidJavaObject))
            {
                return inValue == null ? default(T) : (T)(object)new AndroidJavaObject(inValue.GetType(), inValue);
            }
            if (inValue != null && !(inValue is T) && inValue is IConvertible)
            {
                return (T)System.Convert.ChangeType(inValue, typeof(T), System.Globalization.CultureInfo.InvariantCulture);
            }
            return (T)inValue;
        }

        private static object[] Unwrap(object[] inArgs)
        {
            if (inArgs == null)
            {
                return new object[0];
            }
            object[] args = new object[inArgs.Length];
            for (int i = 0; i < inArgs.Length; ++i)
            {
                AndroidJavaObject wrapped = inArgs[i] as AndroidJavaObject;
                args[i] = wrapped != null ? wrapped._target : inArgs[i];
            }
            return args;
        }

        protected static Type FindClass(string inClassName)
        {
            Type type = typeof(AndroidJavaObject).Assembly.GetType(inClassName);
            if (type == null)
            {
                throw new Exception("java.lang.ClassNotFoundException: " + inClassName);
            }
            return type;
        }
    }

    /// <summary>
    /// The static side of a "Java" class.
    /// </summary>
    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(FindClass(className), null)
        {
        }
    }
}
