/*
 * Implements the MT19937 Mersenne Twister with state that can be saved and restored: a 624-word
 * array and the index of the next word to regenerate. Each NextUint regenerates one word in place
 * and tempers it, and NextDouble and Next build on it. Serialize and Deserialize move the whole
 * state as 2500 bytes, so a restored generator continues the same sequence.
 */
namespace GenerativeDesignServer.Util;

// MT19937
internal class MersenneTwister(uint[] stateArray, int stateIndex) : IRandom
{
    private const int n = 624;
    private const int m = 397;
    private const int w = 32;
    private const uint f = 1812433253u;
    /// <summary>
    /// ToArray copies the array, so the caller's array is not shared with the generator.
    /// </summary>
    private uint[] _stateArray = stateArray.ToArray();
    private int _stateIndex = stateIndex;

    public MersenneTwister(int seed) :
        this(new uint[n], 0)
    {
        uint x = (uint)seed;
        _stateArray[0] = x;
        // Each word is derived from the previous one as f times (x xor x shifted right by 30) plus
        // the index.
        for (uint i = 1; i < n; i++)
        {
            var prev = f * (x ^ (x >> (w - 2))) + i;
            _stateArray[i] = f * (x ^ (x >> (w - 2))) + i;
            x = prev;
        }
    }

    const uint upperMask = 0x80000000;
    const uint lowerMask = 0x7fffffff;

    public uint NextUint()
    {
        uint y;

        // Words are refreshed one per call rather than 624 at a time; k is the word being
        // replaced.
        var k = _stateIndex;
        // j wraps to k+1 modulo 624, so for k = 623 it is 0.
        var j = k - (n - 1);
        if (j < 0)
        {
            j += n;
        }

        // Joins the upper bit of word k with the lower 31 bits of the next word.
        y = (_stateArray[k] & upperMask) | (_stateArray[j] & lowerMask);
        uint rVal = y >> 1;

        if ((y & 0x00000001) == 0x00000001)
        {
            rVal = rVal ^ 0x9908b0df;
        }

        // The second partner is k+397 modulo 624; for k = 300, that is 73.
        j = k - (n - m);
        if (j < 0)
        {
            j += n;
        }

        y = _stateArray[j] ^ rVal;
        _stateArray[k++] = y;
        if (k >= n)
        {
            k = 0;
        }

        _stateIndex = k;

        // swizzle
        uint z;
        // Tempering changes only the returned value; the stored state keeps y.
        z = y ^ (y >> 11);
        z ^= (z << 7) & 2636928640u;
        z ^= (z << 15) & 4022730752u;
        z ^= (z >> 18);

        return z;
    }

    /// <summary>
    /// Both bounds are inclusive because the span is max-min+1; for 1 and 6, a NextDouble of 0.5
    /// maps to floor(6*0.5+1) = 4. NextDouble can return exactly 1.0, which would give max+1, so
    /// Math.Min pulls it back to max.
    /// </summary>
    public int Next(int minValue, int maxValue)
    {
        return Math.Min((int)Math.Floor((maxValue - minValue + 1) * NextDouble() + minValue), maxValue);
    }

    public double NextDouble()
    {
        // Dividing by 2^32-1 makes both 0.0 and 1.0 possible.
        return NextUint() / 4294967295.0;
    }

    public byte[] Serialize()
    {
        // 4 bytes for the index plus 624 words of 4 bytes (2496) make 2500 in total.
        var b = new byte[2500];
        BitConverter.TryWriteBytes(b.AsSpan(0, 4), _stateIndex);        
        Buffer.BlockCopy(_stateArray, 0, b, 4, 2496);
        return b;
    }

    public static MersenneTwister Deserialize(byte[] bytes)
    {
        if (bytes.Length != 2500)
        {
            throw new ArgumentException("invalid byte count", nameof(bytes));
        }
        // Reads back the same layout in the machine byte order that BitConverter uses.
        var si = BitConverter.ToInt32(bytes, 0);
        var state = new uint[n];
        Buffer.BlockCopy(bytes, 4, state, 0, 2496);
        return new MersenneTwister(state, si);
    }
}
