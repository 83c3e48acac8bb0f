// Stand-in for the Java bindings of Mono.Android (Java.Lang, Java.IO, Java.Net, Java.Security,
// Java.Util, Javax.Crypto) as SOLTALIX.App.Droid uses them: files and streams over System.IO, the exception
// types it catches, and an in-memory key store.
using System;
using System.Collections.Generic;
using System.IO;

namespace Java.Lang
{
    /// <summary>
    /// Java-side types for an app that runs without a device: Java.IO files and streams go straight
    /// to System.IO, the exception classes only carry a message, and keys from KeyGenerator go into
    /// a dictionary that every KeyStore instance reads, so a key stored under an alias by
    /// GenerateKey can then be found through KeyStore.
    /// </summary>
    public class Object : IDisposable
    {
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }

    public interface ICharSequence
    {
    }

    public sealed class String : Object, ICharSequence
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value;
        }

        public override string ToString() => _value;
    }

    public sealed class Class : Object
    {
        private Class(Type type)
        {
            Type = type;
        }

        public Type Type { get; }

        public static Class FromType(Type type) => new Class(type);
    }

    public class Throwable : System.Exception
    {
        public Throwable()
        {
        }

        public Throwable(string message) : base(message)
        {
        }

        public Throwable(string message, System.Exception inner) : base(message, inner)
        {
        }

        public static Throwable FromException(System.Exception e) => e as Throwable ?? new Throwable(e.Message, e);

        public void PrintStackTrace() => Console.Error.WriteLine(this);
    }

    public class Exception : Throwable
    {
        public Exception()
        {
        }

        public Exception(string message) : base(message)
        {
        }
    }

    public class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }
    }

    public class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }

    public class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }
}

namespace Java.IO
{
    public class IOException : Java.Lang.Exception
    {
        public IOException(string message) : base(message)
        {
        }
    }

    public class FileNotFoundException : IOException
    {
        public FileNotFoundException(string message) : base(message)
        {
        }
    }

    public class File : Java.Lang.Object
    {
        public File(string pathname)
        {
            AbsolutePath = System.IO.Path.GetFullPath(pathname);
        }

        public string AbsolutePath { get; }

        /// <summary>
        /// Path always returns the absolute path here, whereas Java's File.getPath returns the path
        /// as it was given.
        /// </summary>
        public string Path => AbsolutePath;

        public string Name => System.IO.Path.GetFileName(AbsolutePath);

        public bool Exists() => System.IO.File.Exists(AbsolutePath) || Directory.Exists(AbsolutePath);

        /// <summary>
        /// Only files count here: Java's File.delete also removes an empty directory and returns
        /// true for it.
        /// </summary>
        public bool Delete()
        {
            var existed = System.IO.File.Exists(AbsolutePath);
            System.IO.File.Delete(AbsolutePath);
            return existed;
        }

        /// <summary>An empty new file named prefix + a unique number + suffix in the folder.</summary>
        public static File CreateTempFile(string prefix, string suffix, File directory)
        {
            if (prefix == null || prefix.Length < 3)
            {
                throw new Java.Lang.IllegalArgumentException("Prefix string \"" + prefix + "\" too short: length must be at least 3");
            }

            // A null directory throws here, whereas Java's createTempFile puts the file in the
            // default temporary directory.
            if (directory == null || !Directory.Exists(directory.AbsolutePath))
            {
                throw new IOException("No such directory");
            }

            var random = new Random();
            while (true)
            {
                var path = System.IO.Path.Combine(directory.AbsolutePath, prefix + (uint)random.Next() + (suffix ?? ".tmp"));
                try
                {
                    new FileStream(path, FileMode.CreateNew).Dispose();
                    return new File(path);
                }
                catch (System.IO.IOException) when (System.IO.File.Exists(path))
                {
                }
            }
        }
    }

    public class FileDescriptor : Java.Lang.Object
    {
        public FileDescriptor(string path)
        {
            FilePath = path;
        }

        internal string FilePath { get; }
    }

    public abstract class InputStream : Java.Lang.Object
    {
        public abstract int Read(byte[] b);

        public virtual void Close() => Dispose();
    }

    public abstract class OutputStream : Java.Lang.Object
    {
        public abstract void Write(byte[] b, int off, int len);

        public virtual void Close() => Dispose();
    }

    public class FileInputStream : InputStream
    {
        private readonly Stream _stream;

        public FileInputStream(string name)
        {
            if (!System.IO.File.Exists(name))
            {
                throw new FileNotFoundException(name);
            }

            _stream = System.IO.File.OpenRead(name);
        }

        public override int Read(byte[] b)
        {
            var read = _stream.Read(b, 0, b.Length);
            return read == 0 ? -1 : read;
        }

        protected override void Dispose(bool disposing) => _stream.Dispose();
    }

    public class FileOutputStream : OutputStream
    {
        private readonly Stream _stream;

        public FileOutputStream(FileDescriptor fd)
        {
            // This creates or truncates the file at the descriptor's path, whereas Java writes to
            // the descriptor that is already open.
            _stream = System.IO.File.Create(fd.FilePath);
        }

        public override void Write(byte[] b, int off, int len) => _stream.Write(b, off, len);

        protected override void Dispose(bool disposing) => _stream.Dispose();
    }
}

namespace Java.Net
{
    public class SocketException : Java.IO.IOException
    {
        public SocketException(string message) : base(message)
        {
        }
    }
}

namespace Java.Util
{
    public class Date : Java.Lang.Object
    {
    }
}

namespace Java.Security
{
    public interface IKey
    {
        string Algorithm { get; }
    }

    public class GeneralSecurityException : Java.Lang.Exception
    {
        public GeneralSecurityException(string message) : base(message)
        {
        }
    }

    public class InvalidKeyException : GeneralSecurityException
    {
        public InvalidKeyException(string message) : base(message)
        {
        }
    }

    /// <summary>The device's key store: keys by alias, kept while the device runs.</summary>
    public class KeyStore : Java.Lang.Object
    {
        /// <summary>
        /// The keys exist only in process memory and are lost when it ends, unlike the Android key
        /// store, which keeps them on the device.
        /// </summary>
        internal static readonly Dictionary<string, IKey> Keys = new Dictionary<string, IKey>();

        private KeyStore()
        {
        }

        /// <summary>
        /// Any type name is accepted here, whereas Java throws KeyStoreException for a type it does
        /// not know.
        /// </summary>
        public static KeyStore GetInstance(string type) => new KeyStore();

        public void Load(Java.Lang.Object param)
        {
        }

        public bool ContainsAlias(string alias)
        {
            lock (Keys)
            {
                return Keys.ContainsKey(alias);
            }
        }

        public void DeleteEntry(string alias)
        {
            lock (Keys)
            {
                Keys.Remove(alias);
            }
        }

        public IKey GetKey(string alias, char[] password)
        {
            lock (Keys)
            {
                return Keys.TryGetValue(alias, out var key) ? key : null;
            }
        }
    }
}

namespace Java.Security.Spec
{
    public interface IAlgorithmParameterSpec
    {
    }
}

namespace Javax.Crypto
{
    public enum CipherMode
    {
        EncryptMode = 1,
        DecryptMode = 2,
    }

    public interface ISecretKey : Java.Security.IKey
    {
    }

    public class KeyGenerator : Java.Lang.Object
    {
        private readonly string _algorithm;
        private string _alias;

        private KeyGenerator(string algorithm)
        {
            _algorithm = algorithm;
        }

        public static KeyGenerator GetInstance(string algorithm, string provider) => new KeyGenerator(algorithm);

        public void Init(Java.Security.Spec.IAlgorithmParameterSpec spec)
        {
            _alias = (spec as Android.Security.Keystore.KeyGenParameterSpec)?.KeystoreAlias;
        }

        public ISecretKey GenerateKey()
        {
            var key = new SecretKey(_algorithm);
            if (_alias != null)
            {
                lock (Java.Security.KeyStore.Keys)
                {
                    Java.Security.KeyStore.Keys[_alias] = key;
                }
            }

            return key;
        }

        private class SecretKey : Java.Lang.Object, ISecretKey
        {
            public SecretKey(string algorithm)
            {
                Algorithm = algorithm;
            }

            public string Algorithm { get; }
        }
    }

    public class Cipher : Java.Lang.Object
    {
        private Cipher()
        {
        }

        public static Cipher GetInstance(string transformation) => new Cipher();

        /// <summary>
        /// The mode is ignored, and any key that is not null passes, whereas Java checks the key
        /// against the transformation; this Cipher cannot encrypt or decrypt anything.
        /// </summary>
        public void Init(CipherMode opmode, Java.Security.IKey key)
        {
            if (key == null)
            {
                throw new Java.Security.InvalidKeyException("No key");
            }
        }
    }
}
