// Stand-in for Unity's scene and prefab files: builds GameObjects from the text view format.
//   name Component Component tag=zombie layer=10 active=false field=value
//     childName Component
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class ViewLoader
    {
        static readonly Dictionary<string, Type> _types = new Dictionary<string, Type>();
        static bool _scannedFolder;

        // One assignment `key=value` to a member of a component (or a Transform), made once every line is read.
        sealed class Assignment
        {
            public object target;
            public string key, value;
            public int line;
        }

        public static List<GameObject> Build(string text, bool live)
        {
            var roots = new List<GameObject>();
            var all = new List<GameObject>();
            var open = new List<GameObject>();
            var assignments = new List<Assignment>();
            string[] lines = text.Replace("\r", "").Split('\n');
            for (int n = 0; n < lines.Length; n++)
            {
                string line = lines[n].TrimEnd();
                string body = line.TrimStart();
                if (body.Length == 0 || body.StartsWith("#")) continue;
                int depth = (line.Length - body.Length) / 2;
                if (depth > open.Count) throw Error(n, "indented too far");
                List<string> tokens = Split(body, ' ');
                var go = new GameObject(Unquote(tokens[0]), false);
                open.RemoveRange(depth, open.Count - depth);
                if (depth == 0) roots.Add(go);
                else go.transform.SetParentKeepLocal(open[depth - 1].transform);
                open.Add(go);
                all.Add(go);

                object target = go.transform;
                foreach (string token in tokens.Skip(1))
                {
                    int eq = token.IndexOf('=');
                    if (eq < 0)
                    {
                        Type type = FindType(token) ?? throw Error(n, "no component type " + token);
                        // A component type named a second time on one line selects the component
                        // already there instead of adding another. A Unity GameObject can carry
                        // several components of the same type.
                        target = type == typeof(Transform) ? go.transform
                            : go._components.FirstOrDefault(c => c.GetType() == type) ?? go.AddComponent(type);
                        continue;
                    }
                    string key = token.Substring(0, eq), value = token.Substring(eq + 1);
                    if (key == "tag") go.tag = Unquote(value);
                    else if (key == "layer") go.layer = int.Parse(value, CultureInfo.InvariantCulture);
                    else if (key == "active") go._activeSelf = bool.Parse(value);
                    else assignments.Add(new Assignment { target = target, key = key, value = value, line = n });
                }
            }

            foreach (Assignment a in assignments)
            {
                // Any field, public or private, and any writable property can be set here. Unity's
                // serialized scene data fills only public fields and fields marked SerializeField,
                // and never properties.
                Type memberType = MemberType(a.target.GetType(), a.key, out Action<object> set, a.target)
                    ?? throw Error(a.line, "no member " + a.key + " on " + a.target.GetType().Name);
                try
                {
                    set(Parse(a.value, memberType, all));
                }
                catch (Exception e) when (!(e is InvalidDataException))
                {
                    throw Error(a.line, a.key + "=" + a.value + ": " + e.Message);
                }
            }

            if (live) Engine.MakeLive(roots);
            return roots;
        }

        static Exception Error(int line, string message)
        {
            return new InvalidDataException("view line " + (line + 1) + ": " + message);
        }

        //----- members and values

        static Type MemberType(Type type, string name, out Action<object> set, object target)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, flags);
                if (field != null)
                {
                    set = v => field.SetValue(target, v);
                    return field.FieldType;
                }
                PropertyInfo property = t.GetProperty(name, flags);
                if (property != null && property.CanWrite)
                {
                    set = v => property.SetValue(target, v);
                    return property.PropertyType;
                }
            }
            set = null;
            return null;
        }

        static object Parse(string value, Type type, List<GameObject> objects)
        {
            if (value == "null") return null;
            if (type == typeof(string)) return Unquote(value);
            if (value.StartsWith("["))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                List<object> items = Split(value.Substring(1, value.Length - 2), ',')
                    .Select(s => s.Trim()).Where(s => s.Length > 0).Select(s => Parse(s, element, objects)).ToList();
                if (type.IsArray)
                {
                    Array array = Array.CreateInstance(element, items.Count);
                    for (int i = 0; i < items.Count; i++) array.SetValue(items[i], i);
                    return array;
                }
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in items) list.Add(item);
                return list;
            }
            if (value.StartsWith("("))
            {
                object[] numbers = Split(value.Substring(1, value.Length - 2), ',')
                    .Select(s => (object)float.Parse(s.Trim(), CultureInfo.InvariantCulture)).ToArray();
                ConstructorInfo ctor = type.GetConstructor(numbers.Select(x => typeof(float)).ToArray())
                    ?? throw new FormatException("no constructor of " + type.Name + " with " + numbers.Length + " numbers");
                return ctor.Invoke(numbers);
            }
            if (value.StartsWith("@"))
            {
                bool asset = typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && type != typeof(GameObject)
                    && !typeof(Component).IsAssignableFrom(type);
                return Convert(Resources.Load(value.Substring(1), asset ? type : null), type);
            }
            if (type == typeof(bool)) return bool.Parse(value);
            if (type.IsEnum) return Enum.Parse(type, value);
            if (type.IsPrimitive) return System.Convert.ChangeType(double.Parse(value, CultureInfo.InvariantCulture), type);
            // Object references are looked up by name here, and the first object in the view with
            // that name wins. Unity's scene files link serialized references by file ID, so two
            // objects sharing a name are not confused there.
            GameObject named = objects.FirstOrDefault(o => o.name == Unquote(value))
                ?? throw new FormatException("no object named " + value + " in this view");
            return Convert(named, type);
        }

        // A GameObject stands for itself, its Transform, or its component of the wanted type.
        static object Convert(Object obj, Type type)
        {
            if (obj == null || type.IsInstanceOfType(obj)) return obj;
            if (obj is GameObject go && typeof(Component).IsAssignableFrom(type))
                return go.GetComponent(type) ?? throw new FormatException(go.name + " has no " + type.Name);
            throw new FormatException(obj.name + " is not a " + type.Name);
        }

        //----- text

        // Splits at the separator outside quotes, () and [].
        static List<string> Split(string text, char separator)
        {
            var parts = new List<string>();
            var current = new StringBuilder();
            int depth = 0;
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '\\' && i + 1 < text.Length) current.Append(c).Append(text[++i]);
                    else
                    {
                        if (c == '"') quoted = false;
                        current.Append(c);
                    }
                    continue;
                }
                if (c == '"') quoted = true;
                else if (c == '(' || c == '[') depth++;
                else if (c == ')' || c == ']') depth--;
                else if (c == separator && depth == 0)
                {
                    if (current.Length > 0 || separator != ' ') parts.Add(current.ToString());
                    current.Clear();
                    continue;
                }
                current.Append(c);
            }
            if (current.Length > 0 || (separator != ' ' && parts.Count > 0)) parts.Add(current.ToString());
            return parts;
        }

        static string Unquote(string s)
        {
            if (s.Length < 2 || s[0] != '"') return s;
            var sb = new StringBuilder();
            for (int i = 1; i < s.Length - 1; i++)
            {
                char c = s[i];
                if (c == '\\' && i + 1 < s.Length - 1)
                {
                    char n = s[++i];
                    c = n == 'n' ? '\n' : n;
                }
                sb.Append(c);
            }
            return sb.ToString();
        }

        //----- component types by name, from every loaded assembly

        static Type FindType(string name)
        {
            if (_types.TryGetValue(name, out Type found)) return found;
            found = Search(name);
            if (found == null && !_scannedFolder)
            {
                _scannedFolder = true;
                foreach (string dll in Directory.GetFiles(AppContext.BaseDirectory, "*.dll"))
                {
                    try { Assembly.Load(Path.GetFileNameWithoutExtension(dll)); }
                    catch (Exception) { }
                }
                found = Search(name);
            }
            if (found != null) _types[name] = found;
            return found;
        }

        static Type Search(string name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (Type t in types)
                    if ((t.Name == name || t.FullName == name) && typeof(Component).IsAssignableFrom(t)) return t;
            }
            return null;
        }
    }
}
