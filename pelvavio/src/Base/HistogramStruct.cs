/*
 * Holds histogram data: channel and value counts plus four double arrays.
 */
namespace pelvavio.Base
{
	public struct HistogramStruct
	{
		public int channelCount;
		public int valueCount;
		public double[] valueArray_0;
		public double[] valueArray_1;
		public double[] valueArray_2;
		public double[] valueArray_3;
	}
}
