// Stand-in for Unity's serialization: the prefab/scene loader (plain JSON) and the cloner behind Instantiate.
//
// Format. A prefab file (Assets/Resources/<path>.json) holds one GameObject; a scene file (Assets/Scenes/<file>)
// holds {"objects": [GameObject, ...]}, the scene's root objects. "//" comments are allowed.
//   GameObject: {"name": "Panel", "tag": "Untagged", "layer": 0, "active": true,
//                "position": [x, y, z], "rotation": [x, y, z] (euler degrees), "scale": [x, y, z]   (all local),
//                "components": [{"type": "Button", "enabled": true, "fields": {"name": value, ...}}],
//                "children": [GameObject, ...]}
//   "type": a class of the game (looked up first) or of the engine ("Button" or "UnityEngine.UI.Button");
//     {"type": "RectTransform"} turns the object's Transform into a RectTransform.
//   Field names: a serialized field (public or [SerializeField], base classes' private ones too), or for engine
//     fields the property-like name ("text" for m_Text or _text). An unknown name is an error.
//   Values: numbers, strings, true/false; enums by name or number; arrays and lists as arrays; structs as an array
//     of their fields in order (Color [r, g, b, a]) or an object by field name; [Serializable] classes as an object
//     by field name (fields left out keep their initial values). Object references:
//       {"ref": "Child/GrandChild"} - a path inside the prefab ("" or "." = its root) or, in a scene, starting with a
//         root object's name; gives the GameObject, or the component of the field's type on it
//         ({"ref": ..., "component": "TypeName"} picks one);
//       {"res": "path/in/Resources"} - Resources.Load(path, field type) (a blank asset when there is no file).
//     UnityEvent fields (a Button's "onClick", a Toggle's "onValueChanged", ...): a list of
//       {"ref": path, "component": "TypeName", "method": "Name", "arg": value} - "component" may be left out when a
//       component on the object has the method ("GameObject" targets the object itself); "arg" is a fixed argument.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    internal static class Prefabs
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
        static readonly Dictionary<Type, bool> s_Serializable = new Dictionary<Type, bool>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly JsonDocumentOptions s_Json = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };

        // ---- Unity's serialization rule ----
        internal static FieldInfo[] Fields(Type type)
        {
            if (s_Fields.TryGetValue(type, out var fs)) return fs;
            var list = new List<FieldInfo>();
            for (var t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object); t = t.BaseType)
                foreach (var f in t.GetFields(All | BindingFlags.DeclaredOnly))
                    if (!f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !f.IsDefined(typeof(NonSerializedAttribute), false)
                        && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Serializable(f.FieldType))
                        list.Add(f);
            return s_Fields[type] = list.ToArray();
        }

        static bool Serializable(Type t)
        {
            if (s_Serializable.TryGetValue(t, out var ok)) return ok;
            if (t.IsPrimitive) ok = t != typeof(IntPtr) && t != typeof(UIntPtr);
            else if (t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) ok = true;
            else if (typeof(Delegate).IsAssignableFrom(t) || t.IsPointer || t.IsByRef) ok = false;
            else if (t.IsArray) ok = t.GetArrayRank() == 1 && Element(t.GetElementType());
            else if (IsList(t)) ok = Element(t.GetGenericArguments()[0]);
            else if (t.IsAbstract || t.IsInterface || t.ContainsGenericParameters || t.Assembly == typeof(object).Assembly
                     || (t.Namespace ?? "").StartsWith("System")) ok = false;
            else if (t.IsValueType) ok = t.Assembly == typeof(Object).Assembly || t.IsDefined(typeof(SerializableAttribute), false);
            else ok = t.IsDefined(typeof(SerializableAttribute), false) || typeof(UnityEventBase).IsAssignableFrom(t);
            return s_Serializable[t] = ok;
        }
        static bool Element(Type e) => !e.IsArray && !IsList(e) && Serializable(e);
        static bool IsList(Type t) => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        static Type ElementType(Type t) => t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
        static bool IsPlainClass(Type t) => !t.IsValueType && t != typeof(string) && !t.IsArray && !IsList(t) && !typeof(Object).IsAssignableFrom(t);

        static object New(Type t)
        {
            var ctor = t.GetConstructor(All, null, Type.EmptyTypes, null);
            return ctor != null ? ctor.Invoke(null) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // As after Unity's deserialization: serialized strings, arrays, lists and [Serializable] class fields are never null.
        internal static void FillNulls(object obj, int depth = 0)
        {
            // Nested [Serializable] class fields are created and filled only to depth 7 here,
            // while Unity's serializer goes down to a depth of 10 before it stops.
            if (depth > 7) return;
            foreach (var f in Fields(obj.GetType()))
            {
                var t = f.FieldType;
                var v = f.GetValue(obj);
                if (t == typeof(string)) { if (v == null) f.SetValue(obj, ""); }
                else if (t.IsArray || IsList(t))
                {
                    if (v == null) f.SetValue(obj, v = t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : New(t));
                    var list = (IList)v;
                    if (IsPlainClass(ElementType(t)) && depth < 7)
                        for (int i = 0; i < list.Count; i++) { list[i] ??= New(ElementType(t)); FillNulls(list[i], depth + 1); }
                }
                else if (IsPlainClass(t) && depth < 7)
                {
                    if (v == null) f.SetValue(obj, v = New(t));
                    FillNulls(v, depth + 1);
                }
            }
        }

        // ---- cloning (Instantiate) ----
        static object Copy(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (v == null) return null;
            if (v is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return v;
            if (t.IsArray || IsList(t))
            {
                var et = ElementType(t);
                var src = (IList)v;
                var dst = t.IsArray ? Array.CreateInstance(et, src.Count) : (IList)New(t);
                for (int i = 0; i < src.Count; i++)
                {
                    var e = Copy(src[i], et, map, depth + 1);
                    if (t.IsArray) dst[i] = e; else dst.Add(e);
                }
                return dst;
            }
            // Class-typed values deeper than depth 7 come out null in the clone, a shallower
            // cut-off than the depth of 10 that Unity's serializer reaches. Arrays and lists are
            // handled above this check, so their elements are still copied at any depth, but class
            // elements past it become null too.
            if (depth > 7) return t.IsValueType ? v : null;
            var n = t.IsValueType ? v : New(t); // v is already a boxed copy for a struct
            foreach (var f in Fields(t)) f.SetValue(n, Copy(f.GetValue(v), f.FieldType, map, depth + 1));
            return n;
        }

        static void CopyFields(Object src, Object dst, Dictionary<Object, Object> map)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, 0));
        }

        internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null) || original.m_Destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.m_GameObject;
            if (srcGo == null)
            {
                var copy = (Object)New(original.GetType());
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var all = new List<GameObject>();
            var root = CloneTree(srcGo, null, map, all);
            foreach (var kv in map.ToArray()) if (kv.Key is Component c) CopyFields(c, kv.Value, map);
            root.m_NameRaw = srcGo.m_NameRaw + "(Clone)";
            foreach (var go in all) { go.m_Hidden = false; Engine.Register(go); }
            var tr = root.m_Transform;
            if (srcGo.m_Transform.m_Parent != null) { tr.m_LocalPosition = srcGo.m_Transform.position; tr.m_LocalRotation = srcGo.m_Transform.rotation; }
            if (parent != null)
            {
                Vector3 wp = tr.m_LocalPosition;
                Quaternion wr = tr.m_LocalRotation;
                tr.m_Parent = parent;
                parent.m_Children.Add(tr);
                // Only position and rotation are kept in world space here, and the clone's local
                // scale stays as it was. Unity's world-space parenting also adjusts the local
                // scale to keep the object's world size.
                if (worldStays) { tr.position = wp; tr.rotation = wr; }
            }
            if (position.HasValue) tr.position = position.Value;
            if (rotation.HasValue) tr.rotation = rotation.Value;
            if (root.activeInHierarchy) Engine.Activate(root);
            return original is Component oc ? map[oc] : root;
        }

        static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> all)
        {
            var go = new GameObject(src.m_NameRaw, true) { m_Tag = src.m_Tag, m_Layer = src.m_Layer, m_ActiveSelf = src.m_ActiveSelf };
            all.Add(go);
            map[src] = go;
            if (parent != null) { go.m_Transform.m_Parent = parent; parent.m_Children.Add(go.m_Transform); }
            foreach (var c in src.m_Components.ToArray())
            {
                if (c.m_Destroyed) continue;
                try
                {
                    map[c] = c is RectTransform ? Engine.MakeRectTransform(go) : c is Transform ? go.m_Transform : Engine.CreateComponent(go, c.GetType());
                }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
            foreach (var ch in src.m_Transform.m_Children.ToArray()) CloneTree(ch.m_GameObject, go.m_Transform, map, all);
            return go;
        }

        // ---- loading ----
        class Ctx
        {
            public string Source;
            public GameObject Root;
            public List<GameObject> Roots;
            public readonly List<GameObject> All = new List<GameObject>();
            public readonly List<(Component comp, JsonElement fields)> Fields = new List<(Component, JsonElement)>();
        }

        static Exception Error(Ctx ctx, string message) => new InvalidDataException(ctx.Source + ": " + message);

        // Builds a prefab asset: a hidden tree that never wakes; register caches it before its fields are read.
        internal static GameObject LoadPrefab(string file, Action<GameObject> register)
        {
            using var doc = JsonDocument.Parse(File.ReadAllText(file), s_Json);
            var ctx = new Ctx { Source = file };
            ctx.Root = Build(doc.RootElement, null, ctx);
            register(ctx.Root);
            Finish(ctx);
            return ctx.Root;
        }

        // Builds a scene's root objects and puts them in the world (the caller wakes them).
        internal static List<GameObject> LoadScene(string file)
        {
            var ctx = new Ctx { Source = file, Roots = new List<GameObject>() };
            if (!File.Exists(file)) { Debug.LogError("Scene file not found: " + file); return ctx.Roots; }
            using var doc = JsonDocument.Parse(File.ReadAllText(file), s_Json);
            foreach (var e in doc.RootElement.GetProperty("objects").EnumerateArray()) ctx.Roots.Add(Build(e, null, ctx));
            Finish(ctx);
            foreach (var go in ctx.All) { go.m_Hidden = false; Engine.Register(go); }
            return ctx.Roots;
        }

        static GameObject Build(JsonElement e, Transform parent, Ctx ctx)
        {
            if (e.ValueKind != JsonValueKind.Object) throw Error(ctx, "a GameObject must be a JSON object");
            var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", true);
            ctx.All.Add(go);
            if (parent != null) { go.m_Transform.m_Parent = parent; parent.m_Children.Add(go.m_Transform); }
            string where = PathOf(go);
            if (e.TryGetProperty("components", out var comps))
                foreach (var c in comps.EnumerateArray())
                {
                    var typeName = c.TryGetProperty("type", out var tn) ? tn.GetString() : throw Error(ctx, where + ": a component without \"type\"");
                    var t = ResolveType(typeName);
                    if (t == null || !typeof(Component).IsAssignableFrom(t)) throw Error(ctx, where + ": unknown component type '" + typeName + "'");
                    var comp = t == typeof(RectTransform) ? Engine.MakeRectTransform(go) : typeof(Transform).IsAssignableFrom(t) ? go.m_Transform
                        : Engine.AddComponent(go, t, false) ?? throw Error(ctx, where + ": could not add " + typeName);
                    foreach (var p in c.EnumerateObject())
                        if (p.Name == "enabled" && comp is Behaviour b) b.m_EnabledRaw = p.Value.GetBoolean();
                        else if (p.Name == "fields") ctx.Fields.Add((comp, p.Value));
                        else if (p.Name != "type") throw Error(ctx, where + ": unknown component key '" + p.Name + "'");
                }
            foreach (var p in e.EnumerateObject())
                switch (p.Name)
                {
                    case "name": case "components": case "children": break;
                    case "tag": go.m_Tag = p.Value.GetString(); break;
                    case "layer": go.m_Layer = p.Value.GetInt32(); break;
                    case "active": go.m_ActiveSelf = p.Value.GetBoolean(); break;
                    case "position": go.m_Transform.m_LocalPosition = (Vector3)Value(p.Value, typeof(Vector3), null, ctx, where); break;
                    case "rotation": go.m_Transform.m_LocalRotation = Quaternion.Euler((Vector3)Value(p.Value, typeof(Vector3), null, ctx, where)); break;
                    case "scale": go.m_Transform.m_LocalScale = (Vector3)Value(p.Value, typeof(Vector3), null, ctx, where); break;
                    default: throw Error(ctx, where + ": unknown GameObject key '" + p.Name + "'");
                }
            if (e.TryGetProperty("children", out var children))
                foreach (var ch in children.EnumerateArray()) Build(ch, go.m_Transform, ctx);
            return go;
        }

        static void Finish(Ctx ctx)
        {
            foreach (var go in ctx.All)
                foreach (var c in go.m_Components.ToArray())
                    foreach (RequireComponent r in c.GetType().GetCustomAttributes(typeof(RequireComponent), true))
                        foreach (var rt in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
                            if (rt != null && !rt.IsAbstract && go.GetComponent(rt) == null) Engine.AddComponent(go, rt);
            foreach (var (comp, fields) in ctx.Fields)
                SetFields(comp, fields, ctx, PathOf(comp.m_GameObject) + " " + comp.GetType().Name);
        }

        static string PathOf(GameObject go)
            => go.m_Transform.m_Parent == null ? go.m_NameRaw : PathOf(go.m_Transform.m_Parent.m_GameObject) + "/" + go.m_NameRaw;

        static FieldInfo FindField(Type t, string name) => Named(Fields(t), name);

        // The field of that name, or for engine fields the one behind the property-like name ("text": m_Text or _text).
        static FieldInfo Named(FieldInfo[] fs, string name)
        {
            var cap = name.Length > 0 ? char.ToUpperInvariant(name[0]) + name.Substring(1) : name;
            return fs.FirstOrDefault(f => f.Name == name) ?? fs.FirstOrDefault(f => f.Name == "m_" + cap) ?? fs.FirstOrDefault(f => f.Name == "_" + name);
        }

        static void SetFields(object target, JsonElement obj, Ctx ctx, string where)
        {
            if (obj.ValueKind != JsonValueKind.Object) throw Error(ctx, where + ": \"fields\" must be a JSON object");
            var type = target.GetType();
            foreach (var p in obj.EnumerateObject())
            {
                var at = where + "." + p.Name;
                var f = FindField(type, p.Name);
                if (f != null)
                {
                    if (typeof(UnityEventBase).IsAssignableFrom(f.FieldType))
                    {
                        var ev = f.GetValue(target) ?? New(f.FieldType);
                        AddListeners((UnityEventBase)ev, p.Value, ctx, at);
                        f.SetValue(target, ev);
                    }
                    else f.SetValue(target, Value(p.Value, f.FieldType, f.GetValue(target), ctx, at));
                    continue;
                }
                // Unity's serialization writes only fields. Here, a name with no serialized field
                // may instead run a public property's setter, or add listeners to a UnityEvent
                // that a public getter returns.
                var prop = type.GetProperties(BindingFlags.Instance | BindingFlags.Public).FirstOrDefault(x => x.Name == p.Name && x.GetIndexParameters().Length == 0);
                if (prop != null && prop.CanRead && typeof(UnityEventBase).IsAssignableFrom(prop.PropertyType))
                    AddListeners((UnityEventBase)prop.GetValue(target), p.Value, ctx, at);
                else if (prop != null && prop.CanWrite)
                    prop.SetValue(target, Value(p.Value, prop.PropertyType, prop.CanRead ? prop.GetValue(target) : null, ctx, at));
                else throw Error(ctx, where + ": " + type.Name + " has no serialized field '" + p.Name + "'");
            }
        }

        // The inspector's edit of one field (the player's "field"): a value as in a prefab file, or plain text; refs inside the object's root.
        internal static void SetField(Component comp, string field, string value)
        {
            bool json = FindField(comp.GetType(), field)?.FieldType != typeof(string) || value.StartsWith("\"");
            try { if (json) JsonDocument.Parse(value, s_Json).Dispose(); } catch (JsonException) { json = false; }
            var root = comp.m_GameObject.m_Transform;
            while (root.m_Parent != null) root = root.m_Parent;
            using var doc = JsonDocument.Parse("{" + JsonSerializer.Serialize(field) + ": " + (json ? value : JsonSerializer.Serialize(value)) + "}", s_Json);
            SetFields(comp, doc.RootElement, new Ctx { Source = "field", Root = root.m_GameObject }, PathOf(comp.m_GameObject) + " " + comp.GetType().Name);
        }

        static object Value(JsonElement v, Type t, object current, Ctx ctx, string where)
        {
            try
            {
                if (v.ValueKind == JsonValueKind.Null) return t.IsValueType ? Activator.CreateInstance(t) : null;
                if (typeof(Object).IsAssignableFrom(t)) return Reference(v, t, ctx, where);
                if (t == typeof(string)) return v.ValueKind == JsonValueKind.String ? v.GetString() : throw Error(ctx, where + ": expected a string");
                if (t == typeof(bool)) return v.GetBoolean();
                if (t.IsEnum) return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString()) : Enum.ToObject(t, v.GetInt64());
                if (t == typeof(char)) return v.GetString()[0];
                if (t.IsPrimitive)
                    return t == typeof(float) || t == typeof(double) ? Convert.ChangeType(v.GetDouble(), t, CultureInfo.InvariantCulture)
                        : Convert.ChangeType(v.GetInt64(), t, CultureInfo.InvariantCulture);
                if (t.IsArray || IsList(t))
                {
                    var et = ElementType(t);
                    var items = v.EnumerateArray().Select(x => Value(x, et, null, ctx, where)).ToList();
                    var list = t.IsArray ? Array.CreateInstance(et, items.Count) : (IList)New(t);
                    for (int i = 0; i < items.Count; i++) if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
                    return list;
                }
                if (t.IsValueType) return Struct(v, t, current, ctx, where);
                if (v.ValueKind != JsonValueKind.Object) throw Error(ctx, where + ": expected a JSON object for " + t.Name);
                var inst = current ?? New(t);
                SetFields(inst, v, ctx, where);
                return inst;
            }
            catch (Exception e) when (e is InvalidOperationException || e is FormatException || e is ArgumentException || e is OverflowException)
            {
                throw Error(ctx, where + ": bad value " + v.GetRawText() + " for " + t.Name + " (" + e.Message + ")");
            }
        }

        static object Struct(JsonElement v, Type t, object current, Ctx ctx, string where)
        {
            var box = current ?? Activator.CreateInstance(t);
            var fields = t.GetFields(All).Where(f => !f.IsStatic && !f.IsLiteral).OrderBy(f => f.MetadataToken).ToArray();
            if (v.ValueKind == JsonValueKind.Number && fields.Length == 1) fields[0].SetValue(box, Value(v, fields[0].FieldType, null, ctx, where));
            else if (v.ValueKind == JsonValueKind.Array)
            {
                int i = 0;
                foreach (var x in v.EnumerateArray())
                {
                    if (i >= fields.Length) throw Error(ctx, where + ": too many values for " + t.Name);
                    fields[i].SetValue(box, Value(x, fields[i].FieldType, null, ctx, where));
                    i++;
                }
            }
            else if (v.ValueKind == JsonValueKind.Object)
                foreach (var p in v.EnumerateObject())
                {
                    var f = Named(fields, p.Name);
                    var prop = f == null ? t.GetProperty(p.Name, BindingFlags.Instance | BindingFlags.Public) : null;
                    if (f != null) f.SetValue(box, Value(p.Value, f.FieldType, f.GetValue(box), ctx, where + "." + p.Name));
                    else if (prop != null && prop.CanWrite) prop.SetValue(box, Value(p.Value, prop.PropertyType, null, ctx, where + "." + p.Name));
                    else throw Error(ctx, where + ": " + t.Name + " has no field '" + p.Name + "'");
                }
            else throw Error(ctx, where + ": expected an array or object for " + t.Name);
            return box;
        }

        static Object Reference(JsonElement v, Type t, Ctx ctx, string where)
        {
            if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("res", out var res))
                return Resources.Load(res.GetString(), t) ?? throw Error(ctx, where + ": no " + t.Name + " at Resources path '" + res.GetString() + "'");
            if (v.ValueKind != JsonValueKind.Object || !v.TryGetProperty("ref", out var r))
                throw Error(ctx, where + ": expected {\"ref\": path} or {\"res\": path}");
            var go = Find(r.GetString(), ctx) ?? throw Error(ctx, where + ": no object at path '" + r.GetString() + "'");
            var want = t;
            if (v.TryGetProperty("component", out var cn))
                want = ResolveType(cn.GetString()) ?? throw Error(ctx, where + ": unknown type '" + cn.GetString() + "'");
            Object found = want == typeof(GameObject) || want == typeof(Object) ? go : go.GetComponent(want);
            if (found == null || !t.IsInstanceOfType(found)) throw Error(ctx, where + ": '" + r.GetString() + "' has no " + want.Name);
            return found;
        }

        static GameObject Find(string path, Ctx ctx)
        {
            path = path.Trim().Trim('/');
            if (ctx.Root != null)
                return path == "" || path == "." ? ctx.Root : ctx.Root.m_Transform.Find(path)?.m_GameObject;
            var parts = path.Split('/', 2);
            var root = ctx.Roots.Find(x => x.m_NameRaw == parts[0]);
            return root == null || parts.Length == 1 ? root : root.m_Transform.Find(parts[1])?.m_GameObject;
        }

        static void AddListeners(UnityEventBase ev, JsonElement list, Ctx ctx, string where)
        {
            if (list.ValueKind != JsonValueKind.Array) throw Error(ctx, where + ": expected a list of {\"ref\", \"method\"} calls");
            foreach (var call in list.EnumerateArray())
            {
                var path = call.TryGetProperty("ref", out var r) ? r.GetString() : throw Error(ctx, where + ": a call without \"ref\"");
                var method = call.TryGetProperty("method", out var mn) ? mn.GetString() : throw Error(ctx, where + ": a call without \"method\"");
                var go = Find(path, ctx) ?? throw Error(ctx, where + ": no object at path '" + path + "'");
                Object target;
                if (call.TryGetProperty("component", out var cn))
                {
                    var ct = ResolveType(cn.GetString()) ?? throw Error(ctx, where + ": unknown type '" + cn.GetString() + "'");
                    target = ct == typeof(GameObject) ? go : go.GetComponent(ct);
                }
                else target = (Object)go.m_Components.FirstOrDefault(c => HasMethod(c.GetType(), method)) ?? (HasMethod(typeof(GameObject), method) ? go : null);
                if (target == null) throw Error(ctx, where + ": no component on '" + path + "' has a method " + method);
                if (!HasMethod(target.GetType(), method)) throw Error(ctx, where + ": " + target.GetType().Name + " has no method " + method);
                object arg = null;
                if (call.TryGetProperty("arg", out var a))
                {
                    var m = Engine.FindMethod(target.GetType(), method, 1) ?? throw Error(ctx, where + ": " + method + " takes no argument");
                    // The fixed argument is converted to whatever single parameter type the method
                    // takes. Unity's persistent calls accept only an int, float, string, bool or
                    // Object argument.
                    arg = Value(a, m.GetParameters()[0].ParameterType, null, ctx, where);
                }
                ev.AddPersistentListener(target, method, arg);
            }
        }

        // What a persistent call can reach: a public method with no argument or one.
        static bool HasMethod(Type t, string name) => (Engine.FindMethod(t, name, 0) ?? Engine.FindMethod(t, name, 1))?.IsPublic == true;

        // A component (or GameObject) class by name: the game's assembly first, then the engine's, then others loaded (tests).
        internal static Type ResolveType(string name)
        {
            if (s_Types.TryGetValue(name, out var found)) return found;
            var asms = new List<Assembly>();
            try { asms.Add(Assembly.Load("Assembly-CSharp")); } catch (Exception) { }
            asms.Add(typeof(Object).Assembly);
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
                if (!asms.Contains(a) && !a.IsDynamic && !a.FullName.StartsWith("System") && !a.FullName.StartsWith("Microsoft")) asms.Add(a);
            foreach (var a in asms)
            {
                Type[] types;
                try { types = a.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(x => x != null).ToArray(); }
                found = types.FirstOrDefault(x => typeof(Object).IsAssignableFrom(x) && (x.FullName == name || x.FullName.Replace('+', '.') == name))
                     ?? types.FirstOrDefault(x => typeof(Object).IsAssignableFrom(x) && x.Name == name);
                if (found != null) break;
            }
            return s_Types[name] = found;
        }
    }
}
