// Stand-in for the Java runtime types the Android bindings expose (Java.Lang, Java.Lang.Reflect, Java.IO),
// plus empty markers for the Java namespaces 007 imports without using (Java.Util, Java.Text, Java.Security, Java.Nio.Channels).
using System.Reflection;
using Android.Runtime;

namespace Java.Lang
{
    /// <summary>Base of every bound Java object; also boxes plain .NET values (View.Tag, adapter items).</summary>
    public class Object : IDisposable
    {
        internal object? Boxed;

        public Object() { }
        /// <summary>
        /// The handle and ownership arguments are ignored here, and no Java peer exists behind any
        /// object.
        /// </summary>
        public Object(IntPtr handle, JniHandleOwnership transfer) { }
        internal Object(object boxed) { Boxed = boxed; }

        public Class Class => new Class(Boxed?.GetType() ?? GetType(), Boxed ?? this);

        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
        protected virtual void Dispose(bool disposing) { }

        public override string ToString() => Boxed?.ToString() ?? base.ToString()!;
        public override bool Equals(object? obj) => Boxed != null && obj is Object o ? Equals(Boxed, o.Boxed) : ReferenceEquals(this, obj);
        public override int GetHashCode() => Boxed?.GetHashCode() ?? base.GetHashCode();

        /// <summary>The .NET value held by a boxing object, or the object itself.</summary>
        public static object? Unbox(Object? o) => o?.Boxed ?? o;

        public static implicit operator Object?(string? value) => value == null ? null : new String(value);
        public static implicit operator Object(int value) => new Object(value);
        public static implicit operator Object(long value) => new Object(value);
        public static implicit operator Object(bool value) => new Object(value);
        public static implicit operator Object(double value) => new Object(value);
        public static implicit operator Object(float value) => new Object(value);
        public static explicit operator int(Object value) => Convert.ToInt32(value.Boxed);
        public static explicit operator long(Object value) => Convert.ToInt64(value.Boxed);
        public static explicit operator bool(Object value) => Convert.ToBoolean(value.Boxed);
        public static explicit operator double(Object value) => Convert.ToDouble(value.Boxed);
        public static explicit operator string?(Object? value) => value?.ToString();
    }

    public interface ICharSequence : IEnumerable<char>
    {
        int Length();
        char CharAt(int index);
        string ToString();
        IEnumerator<char> IEnumerable<char>.GetEnumerator() => ToString().GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => ToString().GetEnumerator();
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string _value;
        public String(string value) : base(value) { _value = value ?? ""; }
        public int Length() => _value.Length;
        public char CharAt(int index) => _value[index];
        public override string ToString() => _value;
    }

    public class Throwable : System.Exception
    {
        public Throwable() { }
        public Throwable(string? message) : base(message) { }
        public Throwable(string? message, System.Exception? inner) : base(message, inner) { }
    }
    public class Exception : Throwable
    {
        public Exception() { }
        public Exception(string? message) : base(message) { }
        public Exception(string? message, System.Exception? inner) : base(message, inner) { }
    }
    public class RuntimeException : Exception
    {
        public RuntimeException() { }
        public RuntimeException(string? message) : base(message) { }
    }
    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException() { }
        public IllegalStateException(string? message) : base(message) { }
    }

    public static class JavaSystem
    {
        public static long CurrentTimeMillis() => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
    }

    /// <summary>A Java class handle: reflection over the .NET type standing behind it.</summary>
    public sealed class Class : Object
    {
        readonly Type _type;
        readonly object _target;
        internal Class(Type type, object target) { _type = type; _target = target; }

        /// <summary>Finds "getX" as a method GetX or a property X.</summary>
        public Reflect.Method? GetMethod(string name, params Class[] parameterTypes)
        {
            var flags = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.IgnoreCase;
            // Methods are matched by name without regard to case and only by parameter count, with
            // parameter types ignored and non-public members included; real Java reflection
            // matches the exact name and parameter types of public methods.
            var m = _type.GetMethods(flags).FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase) && x.GetParameters().Length == (parameterTypes?.Length ?? 0));
            if (m != null) return new Reflect.Method(m);
            if (name.StartsWith("get") && _type.GetProperty(name.Substring(3), flags) is PropertyInfo p) return new Reflect.Method(p.GetMethod!);
            throw new NoSuchMethodException(name);
        }
    }

    public class NoSuchMethodException : Exception
    {
        public NoSuchMethodException(string name) : base(name) { }
    }
}

namespace Java.Lang.Reflect
{
    public sealed class Method : Java.Lang.Object
    {
        readonly MethodInfo _method;
        internal Method(MethodInfo method) { _method = method; }
        public Java.Lang.Object? Invoke(Java.Lang.Object? obj, params Java.Lang.Object[] args)
        {
            var target = Java.Lang.Object.Unbox(obj);
            var result = _method.Invoke(target, args?.Select(Java.Lang.Object.Unbox).ToArray() is { Length: > 0 } a ? a : null);
            return result switch { null => null, Java.Lang.Object o => o, string s => new Java.Lang.String(s), _ => new Java.Lang.Object(result) };
        }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        /// <summary>
        /// The path is normalised here by Path.GetFullPath, which resolves ".." segments, whereas
        /// Java's getAbsolutePath only prefixes the working directory.
        /// </summary>
        public File(string path) { AbsolutePath = System.IO.Path.GetFullPath(path); }
        public string AbsolutePath { get; }

        public static File CreateTempFile(string prefix, string? suffix, File? directory)
        {
            var dir = directory?.AbsolutePath ?? System.IO.Path.GetTempPath();
            Directory.CreateDirectory(dir);
            // No check is made that the prefix has at least three characters, which real Java
            // enforces by throwing IllegalArgumentException.
            var path = System.IO.Path.Combine(dir, prefix + Guid.NewGuid().ToString("N").Substring(0, 8) + (suffix ?? ".tmp"));
            System.IO.File.WriteAllBytes(path, Array.Empty<byte>());
            return new File(path);
        }
        public override string ToString() => AbsolutePath;
    }

    public class OutputStream : Java.Lang.Object
    {
        protected Stream? Stream;
        public virtual void Write(byte[] buffer) => Stream!.Write(buffer, 0, buffer.Length);
        public virtual void Flush() => Stream?.Flush();
        public virtual void Close() { Stream?.Dispose(); Stream = null; }
        protected override void Dispose(bool disposing) { Close(); }
    }

    public class FileOutputStream : OutputStream
    {
        // Unbuffered, as in Java: each write reaches the file.
        public FileOutputStream(File file) { Stream = System.IO.File.Create(file.AbsolutePath, 1); }
    }
}

namespace Java.Util { public sealed class JavaUtilMarker { } }
namespace Java.Text { public sealed class JavaTextMarker { } }
namespace Java.Security { public sealed class JavaSecurityMarker { } }
namespace Java.Nio.Channels { public sealed class JavaNioChannelsMarker { } }
