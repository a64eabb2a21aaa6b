/*
 * A seeded pseudo-random generator. Two uint state words advance by an xor-then-add step, and
 * every other method derives from Rand()'s raw 32-bit output. Integer overloads reduce by modulo
 * into inclusive ranges. Float overloads scale the top 24 bits into [0, 1] or [0, 1).
 */
namespace SharedBaseLib.System
{
    public class Random32
    {
        const uint RandMax = uint.MaxValue; // 4294967295;
        const int RandPower = sizeof(uint) * 8; // 4 * 8 = 32 bits

        private uint m_RandTmp;
        private uint m_RandOut;

        /// <summary>
        /// Random32 number generator constructor.
        /// </summary>
        /// <param name="_seed">The initial seed.</param>
        public Random32(uint _seed)
        {
            m_RandOut = _seed;
            m_RandTmp = m_RandOut ^ 0x67452301;
        }

        /// <summary>
        /// Generates the next random number in the sequence.
        /// </summary>
        public uint Rand()
        {
            // The add runs in uint arithmetic and wraps modulo 2^32 in the default unchecked
            // context.
            m_RandTmp ^= m_RandOut;
            m_RandOut += m_RandTmp;
            return m_RandOut;
        }

        //
        // uint generators
        //

        public uint Rand(uint _Max)
        {
            // % (_Max + 1) makes _Max inclusive. For _Max = uint.MaxValue the sum wraps to 0 and %
            // throws DivideByZeroException.
            return Rand() % (_Max + 1);
        }

        public uint Rand(uint _Min, uint _Max)
        {
            return _Min + Rand(_Max - _Min);
        }

        //
        // int generators
        //

        public int Rand(int _Min, int _Max)
        {
            // Expects _Min <= _Max. For example, Rand(-2, 2) casts 4, draws 0..4 and returns
            // -2..2.
            return _Min + (int)Rand((uint)(_Max - _Min));
        }

        //
        // float generators
        //

        // [0.0, 1.0]
        public float RandF()
        {
            // Keeps 24 bits, which a float holds exactly, and divides by 2^24 - 1, so 0xFFFFFF
            // maps to exactly 1.0.
            return (float)(Rand() >> 8) / (float)(uint.MaxValue >> 8);
        }

        // [0.0, _Max]
        public float Rand(float _Max)
        {
            return RandF() * _Max;
        }

        // [_Min, _Max]
        public float Rand(float _Min, float _Max)
        {
            return _Min + Rand(_Max - _Min);
        }

        // [0.0, 1.0)
        public float RandX()
        {
            // Dividing by 2^24 instead caps the result at 16777215/16777216, just under 1.
            return (float)(Rand() >> 8) / (float)((long)(uint.MaxValue >> 8) + 1);
        }

        // [0.0, _Max)
        public float RandX(float _Max)
        {
            return RandX() * _Max;
        }

        // [_Min, _Max)
        public float RandX(float _Min, float _Max)
        {
            return _Min + RandX(_Max - _Min);
        }

        //
        // Misc
        //

        public bool Bernoulli(float _P = 0.5f)
        {
            return RandX() < _P;
        }
    }
}
