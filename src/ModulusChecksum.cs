namespace Jalmetix.Barcode
{
    /// <summary>
    /// Modulus check characters computed over barcode data.
    /// </summary>
    public class ModulusChecksum
    {
        private byte[] data;

        public ModulusChecksum(byte[] data)
        {
            this.data = data;
        }

        /// <summary>
        /// Sum of the items modulo m.
        /// </summary>
        public int ComputeSumChecksum(int m)
        {
            int sum = 0;
            for (int i = 0; i < data.Length; i++)
            {
                sum += data[i];
            }
            return sum % m;
        }

        /// <summary>
        /// Weighted sum modulo m; weights run from firstWeight on the rightmost item leftward and go back to 1 after maxWeight.
        /// </summary>
        public byte ComputeWeightedChecksum(int maxWeight, int firstWeight, int initialSum, int m)
        {
            int sum = initialSum;
            int weight = firstWeight;
            // With maxWeight 4 and firstWeight 2, {1, 2, 3} gives 3*2 + 2*3 + 1*4 = 16, which is 6
            // for m = 10.
            for (int i = data.Length - 1; i >= 0; i--)
            {
                sum += data[i] * weight;
                weight = weight == maxWeight ? 1 : weight + 1;
            }
            return (byte)(sum % m);
        }
    }
}
