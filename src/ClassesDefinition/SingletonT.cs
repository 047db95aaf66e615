/*
 * Gives one shared instance of T, created lazily on the first read of Instance by calling T's
 * non-public parameterless constructor through reflection. Creation is guarded by double-checked
 * locking on the Type object of T, so concurrent first readers build a single instance. If
 * creation fails or yields null, the message is shown in a message box unless
 * ViewErrorMessage.IsService is true. An exception is then thrown, and later reads try again while
 * the field stays null.
 */
using System;
using System.Windows.Forms;
using System.Reflection;
using System.Threading;

namespace Selriro.Common.ClassesDefinition
{
    public sealed class ViewErrorMessage
    {
        /// <summary>
        /// When true, creation errors are only thrown, with no message box.
        /// </summary>
        public static bool IsService = false;
    }

    public sealed class SingletonT<T>
        where T : class
    {
        private static T m_This = null;

        static SingletonT()
        {
            m_This = null;
        }

        private SingletonT()
        {
        }

        public static T Instance
        {
            get
            {
                if (null == m_This)
                {
                    bool lockTaken = false;
                    Type t = null;
                    try
                    {
                        Monitor.Enter(t = typeof(T), ref lockTaken);
                        {
                            if (m_This == null)
                            {
                                try
                                {
                                    // The flags select non-public instance constructors only, so T
                                    // needs a private, protected or internal parameterless one. A
                                    // class with only a public constructor is not matched and
                                    // lands in the catch.
                                    m_This = typeof(T).InvokeMember(typeof(T).Name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance | BindingFlags.OptionalParamBinding, null, null, null) as T;
                                }
                                catch (Exception ex)
                                {
                                    string strErrorMessage = "SingletonT<T> New Object Exeption [" + typeof(T).Name + "]\n" + ex.ToString();
                                    if (false == ViewErrorMessage.IsService)
                                    {
                                        MessageBox.Show(strErrorMessage);
                                    }
                                    // The thrown exception carries the type name and the constructor's
                                    // exception as its inner exception.
                                    throw new Exception("SingletonT<T> New Object Exeption [" + typeof(T).Name + "]", ex);
                                }
                                if (null == m_This)
                                {
                                    String strErrorMessage = "SingletonT<T> Null Onbject Exeption [" + typeof(T).Name + "]\n";
                                    if (false == ViewErrorMessage.IsService)
                                    {
                                        MessageBox.Show(strErrorMessage);
                                    }
                                    throw new Exception(strErrorMessage);
                                }
                            }
                        }
                    }
                    finally
                    {
                        // The lock is released only if Enter took it, and the exceptions thrown
                        // above still pass through.
                        if (lockTaken) Monitor.Exit(t);
                    }
                }
                return m_This;
            }
        }
    } 
};
