using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Derives a 64-bit key from this assembly's identity and type metadata tokens, caches it
/// encrypted, and XORs buffers with it.
/// </summary>
internal static class IntegrityChecker
{
    /// <summary>
    /// low and high hold the cached value after 32 rounds of mixing; Decrypt recovers it.
    /// </summary>
    private sealed class XteaCipher
    {
        private int low;
        private int high;

        internal XteaCipher()
        {
            Encrypt(0L);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal long Decrypt()
        {
            // Callers from another assembly, or failing IsTrustedCaller, get a fixed value, and
            // the state is not read.
            if (Assembly.GetCallingAssembly() != typeof(XteaCipher).Assembly)
            {
                return 2918384L;
            }
            if (!IsTrustedCaller())
            {
                return 2918384L;
            }
            int[] array = new int[4];
            array[3] = -~-~~-(-~~-~1285453055);
            array[1] = -~-~~-(-~-~~430897049);
            array[2] = -~-~-~-~~-~-1323411578;
            array[0] = -~-~-~-~~-~-1822412767;
            int num = low;
            int num2 = high;
            int num3 = -~-~~-(-~~1640531528);
            int num4 = -~-~-~~-~957401313;
            for (int i = 0; i != 32; i++)
            {
                // Runs Encrypt's round steps in reverse order. Both methods use arithmetic int
                // shifts that copy the sign bit, so changing one to unsigned breaks the pairing.
                num2 -= ((num << 4 ^ num >> 5) + num ^ num4 + array[(num4 >> 11) & 3]);
                num4 -= num3;
                num -= ((num2 << 4 ^ num2 >> 5) + num2 ^ num4 + array[num4 & 3]);
            }
            for (int j = 0; j != 4; j++)
            {
                // Key words are cleared after use.
                array[j] = 0;
            }
            // high goes to the upper 32 bits; the (uint) cast keeps num from sign-extending over
            // them.
            ulong num5 = (ulong)num2 << 32;
            num5 |= (uint)num;
            return (long)num5;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal void Encrypt(long a)
        {
            // Calls from outside leave the state unchanged.
            if (Assembly.GetCallingAssembly() != typeof(XteaCipher).Assembly)
            {
                return;
            }
            if (!IsTrustedCaller())
            {
                return;
            }
            int[] array = new int[4];
            array[1] = -430897047;
            array[0] = -~-~-~-~~-~-1822412767;
            array[2] = -~~-(-~-~~-1323411579);
            array[3] = -~-~~-(-~~1285453056);
            int num = -~~-(-~-~~1640531528);
            int num2 = (int)a;
            int num3 = (int)(a >> 32);
            int num4 = 0;
            for (int i = 0; i != 32; i++)
            {
                // + binds tighter than ^, so each step is ((x << 4 ^ x >> 5) + x) ^ (num4 + key
                // word).
                num2 += ((num3 << 4 ^ num3 >> 5) + num3 ^ num4 + array[num4 & 3]);
                num4 += num;
                num3 += ((num2 << 4 ^ num2 >> 5) + num2 ^ num4 + array[(num4 >> 11) & 3]);
            }
            for (int j = 0; j != 4; j++)
            {
                array[j] = 0;
            }
            low = num2;
            high = num3;
        }
    }

    private static XteaCipher cipher = new XteaCipher();

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static long ComputeKey()
    {
        if (Assembly.GetCallingAssembly() != typeof(IntegrityChecker).Assembly || !IsTrustedCaller())
        {
            return 0L;
        }
        long num;
        // The lock makes checking and filling the cache one step across threads.
        lock (cipher)
        {
            num = cipher.Decrypt();
            // Zero means nothing is cached yet; a key that itself comes out as 0 is recomputed on
            // every call.
            if (num == 0L)
            {
                Assembly executingAssembly = Assembly.GetExecutingAssembly();
                List<byte> list = new List<byte>();
                AssemblyName assemblyName;
                try
                {
                    // GetName can throw; the fallback parses FullName.
                    assemblyName = executingAssembly.GetName();
                }
                catch
                {
                    assemblyName = new AssemblyName(executingAssembly.FullName);
                }
                byte[] publicKeyToken = assemblyName.GetPublicKeyToken();
                // An empty token is treated as none, so no token bytes are added.
                if (publicKeyToken != null && publicKeyToken.Length == 0)
                {
                    publicKeyToken = null;
                }
                if (publicKeyToken != null)
                {
                    list.AddRange(publicKeyToken);
                }
                list.AddRange(Encoding.Unicode.GetBytes(assemblyName.Name));
                int num2 = GetToken(typeof(IntegrityChecker));
                int num3 = FingerprintB.ComputeSeedB();
                // The bytes of the two ints are interleaved in this fixed order; reordering them
                // changes the key.
                list.Add((byte)(num2 >> 24));
                list.Add((byte)(num3 >> 16));
                list.Add((byte)(num2 >> 8));
                list.Add((byte)num3);
                list.Add((byte)(num2 >> 16));
                list.Add((byte)(num3 >> 8));
                list.Add((byte)num2);
                list.Add((byte)(num3 >> 24));
                int count = list.Count;
                ulong num4 = 0uL;
                for (int i = 0; i != count; i++)
                {
                    // Each list byte is zeroed once it is mixed in.
                    num4 += list[i];
                    num4 += num4 << 20;
                    num4 ^= num4 >> 12;
                    list[i] = 0;
                }
                num4 += num4 << 6;
                num4 ^= num4 >> 22;
                num4 += num4 << 30;
                num = (long)num4;
                num ^= 452060572475490244L;
                cipher.Encrypt(num);
            }
            return num;
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    internal static void ApplyKey(byte[] a)
    {
        if (Assembly.GetCallingAssembly() != typeof(IntegrityChecker).Assembly || !IsTrustedCaller())
        {
            return;
        }
        // The key is the same on each call, so applying this twice to a buffer restores it.
        long num = ComputeKey();
        byte[] array = new byte[8];
        array[0] = (byte)num;
        array[1] = (byte)(num >> 40);
        array[2] = (byte)(num >> 56);
        array[3] = (byte)(num >> 48);
        array[4] = (byte)(num >> 32);
        array[5] = (byte)(num >> 24);
        array[6] = (byte)(num >> 16);
        array[7] = (byte)(num >> 8);
        int num2 = a.Length;
        for (int i = 0; i != num2; i++)
        {
            // Byte i is XORed with key byte i mod 8 plus i, truncated to a byte. For example, byte
            // 9 uses key byte 1 plus 9.
            a[i] ^= (byte)(array[i & 7] + i);
        }
    }

    /// <summary>
    /// The seeds mix metadata tokens of these nested types. Adding, removing or reordering types
    /// can change the tokens and so the key.
    /// </summary>
    private sealed class FingerprintA
    {
        public FingerprintA()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedA()
        {
            return MixHelper.MixBoth(MixHelper.MixLeft(FingerprintC.ComputeSeedC() ^ -~-~~-(-~~-527758445), GetToken(typeof(FingerprintF))), MixHelper.MixRight(GetToken(typeof(FingerprintB)) ^ GetToken(typeof(FingerprintD)), -~-~~-(-~~1891015515)));
        }
    }

    private static class MixHelper
    {
        internal static int MixLeft(int A_0, int A_1)
        {
            // + binds before ^, so this is A_0 ^ (A_1 + 492904009).
            return A_0 ^ A_1 + 492904009;
        }

        internal static int MixRight(int A_0, int A_1)
        {
            return A_0 - 1533223806 ^ A_1 - 1877718610;
        }

        internal static int MixBoth(int A_0, int A_1)
        {
            return A_0 ^ (A_1 + 141772791 ^ A_0 - A_1);
        }
    }

    private sealed class FingerprintB
    {
        public FingerprintB()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedB()
        {
            return MixHelper.MixBoth(MixHelper.MixRight(GetToken(typeof(FingerprintC)), MixHelper.MixBoth(GetToken(typeof(FingerprintB)), GetToken(typeof(FingerprintE)))), FingerprintD.ComputeSeedD());
        }
    }

    private sealed class FingerprintC
    {
        public FingerprintC()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedC()
        {
            return MixHelper.MixLeft(GetToken(typeof(FingerprintA)), GetToken(typeof(FingerprintF)) ^ MixHelper.MixRight(GetToken(typeof(FingerprintC)), MixHelper.MixBoth(GetToken(typeof(FingerprintD)), FingerprintF.ComputeSeedF())));
        }
    }

    private sealed class FingerprintD
    {
        public FingerprintD()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedD()
        {
            return MixHelper.MixLeft(GetToken(typeof(FingerprintD)), MixHelper.MixBoth(MixHelper.MixRight(GetToken(typeof(FingerprintE)), GetToken(typeof(FingerprintB))), MixHelper.MixBoth(GetToken(typeof(FingerprintA)) ^ -~~-~-~-~-(-~~-1205916433), FingerprintE.ComputeSeedE())));
        }
    }

    private sealed class FingerprintE
    {
        public FingerprintE()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedE()
        {
            // The seed calls form no cycle: F uses only tokens, C calls F, A calls C, E calls A
            // and C, D calls E, and B calls D.
            return MixHelper.MixRight(MixHelper.MixRight(FingerprintA.ComputeSeedA(), MixHelper.MixLeft(GetToken(typeof(FingerprintE)), FingerprintC.ComputeSeedC())), GetToken(typeof(FingerprintD)));
        }
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsTrustedCaller()
    {
        if (IsCallerInAssembly())
        {
            return true;
        }
        return false;
    }

    [MethodImpl(MethodImplOptions.NoInlining)]
    private static bool IsCallerInAssembly()
    {
        StackTrace stackTrace = new StackTrace();
        // Frame 0 is this method, 1 is IsTrustedCaller, 2 is the guarded method and 3 is that
        // method's caller. NoInlining on all of them keeps this count fixed.
        StackFrame frame = stackTrace.GetFrame(3);
        MethodBase methodBase = frame?.GetMethod();
        Type type = methodBase?.DeclaringType;
        // A frame declared on RuntimeMethodHandle, a missing frame, or a frame from another
        // assembly is refused.
        if (type == typeof(RuntimeMethodHandle))
        {
            return false;
        }
        if (type == null)
        {
            return false;
        }
        if (type.Assembly != typeof(IntegrityChecker).Assembly)
        {
            return false;
        }
        return true;
    }

    private static int GetToken(Type a)
    {
        return a.MetadataToken;
    }

    private sealed class FingerprintF
    {
        public FingerprintF()
        {
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ComputeSeedF()
        {
            return MixHelper.MixBoth(GetToken(typeof(FingerprintF)), MixHelper.MixLeft(GetToken(typeof(FingerprintB)), MixHelper.MixRight(GetToken(typeof(FingerprintC)), MixHelper.MixBoth(GetToken(typeof(FingerprintA)), MixHelper.MixLeft(GetToken(typeof(FingerprintE)), GetToken(typeof(FingerprintD)))))));
        }
    }
}
