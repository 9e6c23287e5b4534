/*
 * Computes weighted univariate statistics for a series of doubles. A Descriptive constructor
 * copies the data and weights, using a weight of 1 when none are given, and runs Analyze. Analyze
 * makes one pass for sums, extremes and means, and a second pass for absolute, squared, cubed and
 * fourth-power deviations around the weighted mean. Only entries with a finite value and a
 * positive, non-NaN weight take part. When the variance is positive, it sorts the values with
 * their weights and fills the quartiles and median through percentile, and it stores the sorted
 * arrays in DescriptiveResult so Percentile can be called later.
 */
using System;

namespace Calculator {
  public class DescriptiveResult
  {
    // results for classic descriptive functions
    public uint Count;
    public double Sum;
    public double Mean;
    public double GeometricMean;
    public double HarmonicMean;
    public double Min = 0;
    public double Max = 0;
    public double Range = 0;
    public double Variance = 0;
    public double StdDev = 0;
    public double Skewness = 0;
    public double Kurtosis = 0;
    public double IQR;
    public double Median;
    public double FirstQuartile;
    public double ThirdQuartile;
    internal double[] sortedData;
    internal double[] sortedWeights;
    internal double SumOfError;
    internal double SumOfErrorSquare;

    /// <summary>
    /// Presents calculation result (needed for extensions)
    /// </summary>
  
    public DescriptiveResult() {
    }

    /// <summary>
    /// Calculates the nth percentile
    /// </summary>
    /// <param name="percent">the percentage</param>
    /// <returns></returns>
    public double Percentile(double percent) {
        // Relies on the sorted arrays that Analyze copies in; they stay null when the variance was
        // not positive, and percentile's catch then returns 0.
        return Descriptive.percentile(sortedData,sortedWeights, percent);
    }
  }

  public class Descriptive {

    private double[] data;
    public double[] sortedData;
    public double[] sortedWeights;
    private double[] weightData;
    public DescriptiveResult Result = new DescriptiveResult();

    public Descriptive() {
    }

    /// <summary>
    /// Builds a weight array of the same length filled with 1, so every valid value counts once.
    /// </summary>
    public Descriptive(double[] dataVariable) {
      data = System.Linq.Enumerable.ToArray(dataVariable);
      weightData = System.Linq.Enumerable.ToArray(dataVariable);

      for (int i = 0; i < weightData.Length; i++)
      {
          weightData[i] = 1;
      }

      Analyze();
    }

    /// <summary>
    /// Analyze indexes weightVariable by data positions, so it must be at least as long as
    /// dataVariable.
    /// </summary>
    public Descriptive(double[] dataVariable, double[] weightVariable) {
        data = System.Linq.Enumerable.ToArray(dataVariable);
        weightData = System.Linq.Enumerable.ToArray(weightVariable);
      Analyze();
    }

    /// <summary>
    /// Performs descriptive univariate statistics for complete data
    /// </summary>
    public void Analyze() {
      Result.Count  = 0;
      Result.Min = Result.Max = Result.Range = Result.Mean = Result.Sum = Result.StdDev = Result.Variance = 0;

      double powsum=0;
      double[] pow;

      pow= new double[data.Length];

      double geometricMeanData;
      double harmonicsumData;

      double sumfreqw;

      geometricMeanData = 1;
      harmonicsumData = 0;
      sumfreqw = 0;

      int dataelts = 0;

      for (int i = 0; i < data.Length; i++) {
          if (!double.IsNaN(data[i]) && !double.IsNaN(weightData[i]) && !double.IsInfinity(data[i]) && weightData[i] > 0) {
                  // The first accepted value seeds Min and Max, so rejected leading entries never
                  // reach the extremes.
                  if (dataelts == 0) {
                      Result.Min = data[i];
                      Result.Max = data[i];
                      Result.Mean = data[i];
                      Result.Range = 0;
                  } else {
                      if (data[i] < Result.Min)
                          Result.Min = data[i];
                      if (data[i] > Result.Max)
                          Result.Max = data[i];
                  }

                  // Running weighted sums; e.g. values 2 and 4 with weights 1 and 3 give Sum 14,
                  // powsum 52 and sumfreqw 4.
                  Result.Sum = Result.Sum + data[i] * weightData[i];
                  pow[i] = Math.Pow(data[i], 2.0);
                  powsum = powsum + pow[i] * weightData[i];
                  geometricMeanData = geometricMeanData * Math.Pow(data[i], weightData[i]);
                  harmonicsumData = harmonicsumData + (weightData[i] / data[i]);
                  sumfreqw = sumfreqw + weightData[i] ;              
  
                  dataelts++;
              }
      }

      // Count is the number of entries that passed the validity test, and it drives the
      // sample-size factors below.
      Result.Count = (uint)dataelts;

      // With the example above, Mean = 14/4 = 3.5; with no accepted entries, Sum and sumfreqw are
      // both 0 and the result is NaN.
      Result.Mean = Result.Sum / sumfreqw;
      Result.GeometricMean = Math.Pow(geometricMeanData, 1 / sumfreqw);
      Result.HarmonicMean = 1 / (harmonicsumData / sumfreqw);

      Result.Range = Result.Max - Result.Min;

      double sumunSqdres = 0;
      double sumunSqdres2 = 0;
      double sumunSqdres3 = 0;
      double sumunSqdres4 = 0;

      double tempSqaure;
      double res;
      double tempCube;

      double temp4;

      for (int i = 0; i < data.Length; i++) {
          if (!double.IsNaN(data[i]) && !double.IsNaN(weightData[i]) && !double.IsInfinity(data[i]) && weightData[i] > 0) {
                  res = data[i] - Result.Mean;
                  tempSqaure = res * res;
                  tempCube = tempSqaure * res;
                  temp4 = tempCube * res;

                  sumunSqdres = sumunSqdres + Math.Abs(res) * weightData[i];
                  sumunSqdres2 = sumunSqdres2 + tempSqaure * weightData[i];
                  sumunSqdres3 = sumunSqdres3 + tempCube * weightData[i];
                  sumunSqdres4 = sumunSqdres4 + temp4 * weightData[i];
          }
        }

      Result.SumOfError = sumunSqdres;
      Result.SumOfErrorSquare = sumunSqdres2;

      // Weighted squared deviations over the weight total, scaled by Count/(Count-1); for the
      // example, sumunSqdres2 = 2.25*1 + 0.25*3 = 3, 3/4 = 0.75, and times 2/1 this gives 1.5.
      Result.Variance = sumunSqdres2 / sumfreqw * (Result.Count / (Result.Count - 1d));
      Result.StdDev = Math.Sqrt(Result.Variance);
      // This block runs only when Variance is positive; otherwise Skewness, Kurtosis and the
      // quartile fields keep whatever they held before.
      if (Result.Variance > 0) {
        Result.Skewness = Math.Sqrt(Result.Count * (Result.Count - 1)) / (Result.Count - 2) * (sumunSqdres3 / sumfreqw) / Math.Pow(sumunSqdres2 / sumfreqw, 1.5);
        Result.Kurtosis = 1;
        Result.Kurtosis = 1 / (sumfreqw * Math.Pow(Result.Variance, 2)) * sumunSqdres4 - 3;

        // additional results
        sortedData = new double[data.Length];
        sortedWeights = new double[data.Length];
        data.CopyTo(sortedData,0);
        weightData.CopyTo(sortedWeights, 0);
        Array.Sort(sortedData);
        // Sorting a copy of data with sortedWeights as the items array moves each weight along with
        // its value, so both sorted arrays line up index by index and data keeps its order.
        Array.Sort((double[])data.Clone(), sortedWeights);

        Result.sortedData = new double[data.Length];
        sortedData.CopyTo(Result.sortedData,0);
        Result.sortedWeights = new double[sortedWeights.Length];
        sortedWeights.CopyTo(Result.sortedWeights, 0);

        Result.FirstQuartile = percentile(sortedData, sortedWeights, 0.25);
        Result.ThirdQuartile = percentile(sortedData,sortedWeights, 0.75);
        Result.Median = percentile(sortedData,sortedWeights, 0.50);
        Result.IQR = percentile(sortedData, sortedWeights, 0.75) - percentile(sortedData, sortedWeights, 0.25);
      }
    }

    /// <summary>
    /// Totals the valid weights, then walks the cumulative weight until its share reaches p, which
    /// is a fraction such as 0.5 for the median. It takes the sorted value at that index as high
    /// and the one before it as low, returns low when the two are equal, and otherwise adds the
    /// part of high's weight that p needs, times high - low. For sorted 2 and 4 with weights 1 and
    /// 3, wsum is 4; at p 0.5 the share is 0.25 at index 0 and 1 at index 1, so n = 1, low = 2,
    /// high = 4 and the result is 2 + (2 - 1) / 3 * 2. When the first value already reaches p, it
    /// is the result. Any exception, such as a null array, yields 0.
    /// </summary>
    internal static double percentile(double[] sortedData, double[] sortedWeights, double p) {
      try
      {
          double wsum = 0;

          for (int i = 0; i < sortedData.Length; i++)
          {
              if (!double.IsNaN(sortedData[i]) && !double.IsNaN(sortedWeights[i]) && !double.IsInfinity(sortedData[i]) && sortedWeights[i] > 0)
              {
                  wsum = wsum + sortedWeights[i];
              }
          }

          if (p >= 100)
              return sortedData[sortedData.Length - 1];


          double csum = 0;
          int n = 0;

          for (int i = 0; i < sortedData.Length; i++)
          {
              if (!double.IsNaN(sortedData[i]) && !double.IsNaN(sortedWeights[i]) && !double.IsInfinity(sortedData[i]) && sortedWeights[i] > 0)
              {
                  csum = csum + sortedWeights[i];

                  if (csum / wsum >= p)
                  {
                      n = i;
                      break;
                  }
              }
          }

          double px = 0.0;
          double pavail = 0.0;
          double high = 0.0;
          double low = 0.0;
          double prop1 = 0.0;

          // n stays 0 when the first valid entry already reaches p or no entry does, and the
          // first element is then the result.
          if (n >= 1)
          {
              low = sortedData[n - 1];
              high = sortedData[n];
          }
          else
          {
              low = sortedData[0];
              high = sortedData[0];
          }

          if (high == low)
              return low;

          px = p * wsum;
          pavail = (px - (csum - sortedWeights[n])) / sortedWeights[n];
          prop1 = pavail * (high - low);

          return low + prop1;
      }
      catch (Exception e) { return 0; }
    }
  }
}
