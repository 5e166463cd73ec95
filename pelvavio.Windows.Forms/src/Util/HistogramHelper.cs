/*
 * Rescales histogram value arrays so that values up to roughly the 98th percentile map into 0 to
 * 1, and anything higher is clamped to 1.0. valueArray_0 is scaled alone. valueArray_1, 2 and 3
 * share one percentile, so the three keep their scale relative to each other. The arrays are
 * modified in place, so the caller's arrays change as well as the returned value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using pelvavio.Base;

namespace pelvavio.Windows.Forms.Util
{
    public class HistogramHelper
    {
        /// <summary>
        /// Multiplies each entry by scaleFactor and clamps the result to at most 1.0. For example,
        /// with max 4 the factor is 0.25, so 6 becomes 1.5 and is clamped to 1.0.
        /// </summary>
        private static void scaleHistogram(double[] val, double scaleFactor)
        {
            for (int i = 0; i < val.Length; i++)
            {
                val[i] *= scaleFactor;
                val[i] = Math.Min(1.0, val[i]);
            }
        }

        public static HistogramStruct normalizeHistogram(HistogramStruct histogram)
        {

            HistogramStruct normalized = histogram;

            if (normalized.valueArray_0 != null)
            {
                List<double> allValues = new List<double>();
                allValues.AddRange(normalized.valueArray_0);
                double max = 0.0;
                if (allValues.Count > 0)
                {
                    allValues.Sort();
                    // With 100 values the index is 98, the 99th smallest. With one value the index
                    // is 0. The clamp keeps the index within the list.
                    int percentIndex = (int)(allValues.Count * 0.98);
                    max = allValues[Math.Max(0, Math.Min(allValues.Count - 1, percentIndex))];
                }
                //if dirty, normalize the histogram
                if (max != 0)
                {
                    scaleHistogram(normalized.valueArray_0, 1.0 / max);
                }
            }

            // The three arrays are normalized only when all three are present. If any one is null,
            // none of them is scaled.
            if (normalized.valueArray_1 != null && normalized.valueArray_2 != null && normalized.valueArray_3 != null)
            {
                List<double> allValues = new List<double>();
                allValues.AddRange(normalized.valueArray_1);
                allValues.AddRange(normalized.valueArray_2);
                allValues.AddRange(normalized.valueArray_3);
                double max = 0.0;
                if (allValues.Count > 0)
                {
                    allValues.Sort();
                    int percentIndex = (int)(allValues.Count * 0.98);
                    max = allValues[Math.Max(0, Math.Min(allValues.Count - 1, percentIndex))];
                }
                //if dirty, normalize the histogram
                if (max != 0)
                {
                    scaleHistogram(normalized.valueArray_1, 1.0 / max);
                    scaleHistogram(normalized.valueArray_2, 1.0 / max);
                    scaleHistogram(normalized.valueArray_3, 1.0 / max);
                }
            }

            return normalized;
        }

    }
}
