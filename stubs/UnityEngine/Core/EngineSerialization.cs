// Stand-in for Unity's serializer (UnityEngine.StandIn): which fields are saved, Instantiate's field copy, non-null fills.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine.StandIn
{
    internal static class Serializer
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Assembly stubs = typeof(Object).Assembly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        // Fields copied by Instantiate: for the stand-ins' own types every field not [NonSerialized]; for game types
        // the public and [SerializeField] ones that Unity can serialize. Delegates never.
        internal static FieldInfo[] Fields(Type type)
        {
            FieldInfo[] result;
            if (fieldCache.TryGetValue(type, out result)) return result;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(Flags))
                {
                    if (f.IsNotSerialized || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
                    if (t.Assembly == stubs) list.Add(f);
                    else if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && IsSerializableType(f.FieldType)) list.Add(f);
                }
            }
            result = list.ToArray();
            fieldCache[type] = result;
            return result;
        }

        static bool IsSystem(Type t)
        {
            return t.Assembly == typeof(object).Assembly || (t.Namespace != null && t.Namespace.StartsWith("System"));
        }

        static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

        internal static bool IsSerializableType(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (typeof(Object).IsAssignableFrom(t)) return true;
            // Interface-typed fields are never copied here, and neither are abstract game classes
            // (see the last line), whereas Unity copies such fields as managed references when
            // they are marked [SerializeReference].
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsPointer) return false;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElementType(t.GetElementType());
            if (IsList(t)) return IsElementType(t.GetGenericArguments()[0]);
            if (t.Assembly == stubs) return true;
            if (IsSystem(t)) return false;
            return !t.IsAbstract && (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        static bool IsElementType(Type e) { return !e.IsArray && !IsList(e) && IsSerializableType(e); }

        // A class value that is copied as a value (not shared): [Serializable] game classes and the stand-ins' data classes.
        static bool IsValueClass(Type t)
        {
            if (t.IsAbstract || t.IsInterface || t.IsArray || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) return false;
            if (t.Assembly == stubs) return true;
            return !IsSystem(t) && (t.Attributes & TypeAttributes.Serializable) != 0;
        }

        internal static object NewInstance(Type t)
        {
            object o;
            try { o = Activator.CreateInstance(t, true); }
            catch (MissingMethodException) { o = RuntimeHelpers.GetUninitializedObject(t); }
            catch (Exception ex)
            {
                Debug.LogException(ex);
                return null;
            }
            return o;
        }

        internal static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
        {
            foreach (FieldInfo f in Fields(src.GetType()))
            {
                bool ok;
                object v = CopyValue(f.GetValue(src), map, depth, out ok);
                if (ok) f.SetValue(dst, v);
            }
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth, out bool ok)
        {
            ok = true;
            if (v == null) return null;
            Object o = v as Object;
            if ((object)o != null)
            {
                Object mapped;
                return map != null && map.TryGetValue(o, out mapped) ? mapped : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || v is string) return v;
            if (v is Delegate || depth > 10)
            {
                ok = false;
                return null;
            }
            if (t.IsValueType)
            {
                if (t.Assembly == stubs || IsSystem(t)) return v;
                object copy = Activator.CreateInstance(t);
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            Type element = t.IsArray ? t.GetElementType() : IsList(t) ? t.GetGenericArguments()[0] : null;
            if (element != null && typeof(Delegate).IsAssignableFrom(element))
            {
                ok = false;
                return null;
            }
            if (t.IsArray)
            {
                Array a = (Array)v;
                if (a.Rank != 1) return a.Clone();
                Array na = Array.CreateInstance(element, a.Length);
                for (int i = 0; i < a.Length; i++)
                {
                    bool eok;
                    object e = CopyValue(a.GetValue(i), map, depth + 1, out eok);
                    if (eok) na.SetValue(e, i);
                }
                return na;
            }
            if (IsList(t))
            {
                IList nl = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)v)
                {
                    bool eok;
                    object e = CopyValue(item, map, depth + 1, out eok);
                    nl.Add(eok ? e : null);
                }
                return nl;
            }
            if (IsValueClass(t))
            {
                object copy = NewInstance(t);
                if (copy == null)
                {
                    ok = false;
                    return null;
                }
                CopyFields(v, copy, map, depth + 1);
                return copy;
            }
            ok = false;
            return null;
        }

        // As Unity's serializer leaves no serialized string, list, array or serializable class field null,
        // fills such null fields of a game type (and of the class values inside it).
        internal static void FillNulls(object target) { FillNulls(target, 0); }

        static void FillNulls(object target, int depth)
        {
            if (target == null || depth > 7) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.DeclaringType.Assembly == stubs) continue;
                Type ft = f.FieldType;
                if (ft.IsPrimitive || ft.IsEnum || ft.IsValueType || typeof(Object).IsAssignableFrom(ft)) continue;
                object v = f.GetValue(target);
                if (v == null)
                {
                    if (ft == typeof(string)) v = "";
                    else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
                    else if (IsList(ft)) v = Activator.CreateInstance(ft);
                    else if (IsValueClass(ft)) v = NewInstance(ft);
                    if (v == null) continue;
                    f.SetValue(target, v);
                }
                if (!(v is string) && !(v is IList) && IsValueClass(v.GetType())) FillNulls(v, depth + 1);
            }
        }
    }
}
