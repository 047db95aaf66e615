/*
 * Makes deep copies of objects by reflection. ClonableObject.Clone walks an object's public
 * writable properties and rebuilds their values recursively. CloneableList and CloneableHashSet
 * copy their elements, cloning each one when the first element they look at implements ICloneable.
 * A collection met during the walk that is both enumerable and cloneable is handed to its own
 * Clone, so these two collection types plug into the reflection copy. Fields that are not exposed
 * as writable public properties are not copied.
 */
using System;
using System.Runtime.Serialization;
using System.Reflection;

namespace Selriro.Common.ClassesDefinition
{
    /// <summary>
    /// базовый класс для объекта, который может быть клонирован, клонирование делается через рефлексию
    /// </summary>
    [Serializable]
    [DataContract]
    public abstract class ClonableObject : ICloneable
    {
        public object Clone()
        {
            return Cloner(this); //рефлексия
        }

        /// <summary>
        /// С использовнаем рефлексии
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        private object Cloner(object obj)
        {
            if (obj != null)
            {
                // Value types and strings are returned as they are, since assigning them through a
                // property already gives the copy its own value or an immutable string.
                if (obj.GetType().IsValueType || ReferenceEquals(obj.GetType(), Type.GetType("System.String")))
                {
                    return obj;
                }
                else
                {
                    // The new instance comes from the parameterless constructor of the runtime
                    // type, so any type in the graph that lacks a public one makes CreateInstance
                    // throw.
                    object newObj = Activator.CreateInstance(obj.GetType()); //рефлексия
                    // Both interface names are matched case-insensitively. Such a collection
                    // supplies its own copy, and the freshly created instance is dropped.
                    if (newObj.GetType().GetInterface("IEnumerable", true) != null &&
                        newObj.GetType().GetInterface("ICloneable", true) != null)
                    {
                        newObj = ((ICloneable)obj).Clone();
                        return newObj;
                    }
                    if (newObj is System.Collections.IList)
                    {
                        // Other lists are copied item by item; their indexer is no property to walk.
                        foreach (object item in (System.Collections.IList)obj)
                            ((System.Collections.IList)newObj).Add(Cloner(item));
                        return newObj;
                    }
                    PropertyInfo[] properties = newObj.GetType().GetProperties(); //рефлексия
                    foreach (PropertyInfo temp in properties)
                    {
                        // Properties whose declared type implements ICloneable, string included,
                        // take the value's own Clone. A null value leaves whatever the copy's
                        // constructor set.
                        if (temp.PropertyType.GetInterface("ICloneable") != null)
                        {
                            if (temp.CanWrite)
                            {
                                ICloneable tempForClone =
                                    (ICloneable)temp.GetValue(obj, null);//рефлексия
                                if (tempForClone != null)
                                {
                                    temp.SetValue(newObj, tempForClone.Clone(), null);//рефлексия
                                }
                            }
                        }
                        else
                        {
                            if (temp.CanWrite)
                            {
                                // Every other writable property is copied recursively, so nested
                                // objects are cloned to any depth. Read-only properties keep
                                // whatever the constructor set.
                                temp.SetValue(newObj, Cloner(temp.GetValue(obj, null)), null);//рефлексия
                            }
                        }
                    }
                    return newObj;
                }
            }
            else
            {
                return null;
            }
        }
    }

    [Serializable]
    [DataContract]
    public class CloneableList<T>: System.Collections.Generic.List<T>, ICloneable
    {
        public CloneableList() : base() { }

        public CloneableList(int capacity) : base(capacity) { }

        public CloneableList(System.Collections.Generic.IEnumerable<T> collection) : base(collection) { }

        /// <summary>
        /// The kind of copy is chosen from the runtime type of element 0 only. String lists get
        /// fresh string instances, other ICloneable elements are cloned one by one with nulls kept,
        /// and in every other case references are copied. An empty list yields an empty
        /// CloneableList&lt;T&gt;.
        /// </summary>
        public object Clone()
        {
            CloneableList<T> result = new CloneableList<T>();
            if (this.Count > 0)
            {
                System.Type intf = this[0].GetType().GetInterface("ICloneable", true);
                if (intf != null)
                {
                    // For T = string the result is built as CloneableList<String> and returned as
                    // object; this is the same type as CloneableList<T>.
                    if (typeof(T) == typeof(String))
                    {
                        CloneableList<String> _result = new CloneableList<String>();
                        foreach (T cur in this)
                        {
                            String str = null == cur ? null : String.Copy(cur as string);
                            _result.Add(str);
                        }
                        return _result;
                    }
                    foreach (T cur in this)
                    {
                        result.Add(null == cur ? cur : (T)((ICloneable)cur).Clone());
                    }
                }
                else
                {
                    foreach (T cur in this)
                    {
                        result.Add(cur);
                    }
                }
            }
            return result;
        }

    }

    /// <summary>
    /// Hash set that copies its elements by the same rules as CloneableList&lt;T&gt;.
    /// </summary>
    public class CloneableHashSet<T> : System.Collections.Generic.HashSet<T>, ICloneable
    {
        public CloneableHashSet() : base() { }

        public CloneableHashSet(System.Collections.Generic.IEnumerable<T> collection) : base(collection) { }

        public object Clone()
        {
            CloneableHashSet<T> result = new CloneableHashSet<T>();
            if (this.Count > 0)
            {
                // A HashSet has no indexer, so the elements are copied into an array to reach one
                // of them. Which element comes first follows the set's enumeration order.
                T[] test = new T[Count];
                base.CopyTo(test);
                System.Type intf = test[0].GetType().GetInterface("ICloneable", true);
                if (intf != null)
                {
                    if (typeof(T) == typeof(String))
                    {
                        CloneableHashSet<String> _result = new CloneableHashSet<String>();
                        foreach (T cur in this)
                        {
                            String str = null == cur ? null : String.Copy(cur as string);
                            _result.Add(str);
                        }
                        return _result;
                    }
                    foreach (T cur in this)
                    {
                        result.Add(null == cur ? cur : (T)((ICloneable)cur).Clone());
                    }
                }
                else
                {
                    foreach (T cur in this)
                    {
                        result.Add(cur);
                    }
                }
            }
            return result;
        }

    }
}
