using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;
#if !NET35
using Amib.Threading;
#endif
using DotNetMatrix;

namespace Calculator
{
    public class VarianceAnalysis
    {
        private double[][] list;
        private double[] weights;
        private int nrows;
        private int ncolumns;
        private double[] missingvalues;
        private double[][] covariancematrix;
        private double[][] correlationmatrix;
        private double[] eigenvalues;
        private double[][] loadings;
        private double intraclass;
        private double trace;
        private double[][] rotatedLoadings;

        public VarianceAnalysis(DataTable inputdata, string[] variableNames, string weightName, double[] missingValues)
        {
            nrows = inputdata.Rows.Count;
            ncolumns = variableNames.Count();
            missingvalues = missingValues;

            DataTable table = inputdata.DefaultView.ToTable(false, variableNames);
            DataTable weightTable = inputdata.DefaultView.ToTable(false, new[] { weightName });

            list = new double[table.Rows.Count][];
            weights = new double[table.Rows.Count];
            for (int i = 0; i < table.Rows.Count; i++)
            {
                list[i] = table.Rows[i].ItemArray.Select(t => (Double)t).ToArray();
                weights[i] = (double)weightTable.Rows[i].ItemArray[0];
            }

            nrows = list.Length;
            ncolumns = list[0].Length;
            CreateCovarianceMatrix();
            for (int i = 0; i < covariancematrix.Count(); i++)
            {
                for (int j = 0; j < covariancematrix.Count(); j++)
                {
                    if (double.IsNaN(covariancematrix[i][j]) | double.IsInfinity(covariancematrix[i][j])) { covariancematrix[i][j] = 0.0; }
                }
            }
            if (trace > 0)
            {
                SVD();
            }
            IntraclassCorrelation();
        }

        public VarianceAnalysis(double[] weights, double[][] list, double[] missingvalues, int nFactors)
        {
            this.list = list;
            this.weights = weights;
            nrows = list.Length;
            ncolumns = list[0].Length;
            this.missingvalues = missingvalues;
            CreateCovarianceMatrix();
            for (int i = 0; i < covariancematrix.Count(); i++)
            {
                for (int j = 0; j < covariancematrix.Count(); j++)
                {
                    if (double.IsNaN(covariancematrix[i][j]) | double.IsInfinity(covariancematrix[i][j])) { covariancematrix[i][j] = 0.0; }
                }
            }
            if (trace > 0)
            {
                SVD(nFactors);
            }
            IntraclassCorrelation();
        }

        public VarianceAnalysis(double[] weights, double[][] list, double[] missingvalues)
        {
            this.list = list;
            this.weights = weights;
            nrows = list.Length;
            ncolumns = list[0].Length;
            this.missingvalues = missingvalues;
            CreateCovarianceMatrix();
            for (int i = 0; i < covariancematrix.Count(); i++)
            {
                for (int j = 0; j < covariancematrix.Count(); j++)
                {
                    if (double.IsNaN(covariancematrix[i][j]) | double.IsInfinity(covariancematrix[i][j])) { covariancematrix[i][j] = 0.0; }
                }
            }
            if (trace > 0)
            {
                SVD();
            }
            IntraclassCorrelation();
        }

        public VarianceAnalysis(double[] weights, double[][] list)
        {
            this.list = list;
            this.weights = weights;
            nrows = list.Length;
            ncolumns = list[0].Length;
            missingvalues = new double[0];
            CreateCovarianceMatrix();
            SVD();
            IntraclassCorrelation();
        }

        public VarianceAnalysis(double[][] list, double minVariance)
        {
            this.list = list;
            nrows = list.Length;
            weights = new double[nrows];
            for (int i = 0; i < nrows; i++)
            {
                weights[i] = 1.0;
            }

            ncolumns = list[0].Length;
            missingvalues = new double[0];
            CreateCovarianceMatrix();
            SVD(minVariance);
            IntraclassCorrelation();
        }

        public VarianceAnalysis(double[][] list, double[] missingvalues)
        {
            this.list = list;
            nrows = list.Length;
            ncolumns = list[0].Length;
            this.missingvalues = missingvalues;
            weights = new double[nrows];
            for (int i = 0; i < nrows; i++)
            {
                weights[i] = 1.0;
            }

            CreateCovarianceMatrix();
            SVD();
            IntraclassCorrelation();
        }

        private void CreateCovarianceMatrix()
        {
            trace = 0.0;
            covariancematrix = new double[ncolumns][];
            for (int i = 0; i < ncolumns; i++)
            {
                covariancematrix[i] = Covall(i);
                trace += covariancematrix[i][i];
            }

            double[] sd = new double[ncolumns];
            for (int i = 0; i < ncolumns; i++)
            {
                for (int j = 0; j < ncolumns; j++)
                {
                    if (i == j) { sd[i] = covariancematrix[i][j] > 0.0 ? Math.Sqrt(covariancematrix[i][j]) : 0.0; }
                }
            }

            correlationmatrix = new double[ncolumns][];
            for (int i = 0; i < ncolumns; i++)
            {
                double[] row = new double[ncolumns];
                for (int j = 0; j < ncolumns; j++)
                {
                    row[j] = sd[i] * sd[j] > 0.0 ? covariancematrix[i][j] / (sd[i] * sd[j]) : 0.0;
                }

                correlationmatrix[i] = row;
            }
        }

        /// <summary>
        /// This is the calculates the Covariances
        /// </summary>
        /// <param name="column1"></param>
        /// <param name="column2"></param>
        /// <returns>The Covariance</returns>
        public double Cov(int column1, int column2)
        {
            try
            {
                double xytotal = 0.0;
                double xtotal = 0.0;
                double ytotal = 0.0;
                double wtotal = 0.0;
                for (int i = 0; i < nrows; i++)
                {
                    if (weights[i] > 0.0 && !missingvalues.Contains(list[i][column1]) && !missingvalues.Contains(list[i][column2]))
                    {
                        xytotal += list[i][column1] * list[i][column2] * weights[i];
                        xtotal += list[i][column1] * weights[i];
                        ytotal += list[i][column2] * weights[i];
                        wtotal += weights[i];
                    }
                }

                return xytotal / wtotal - xtotal * ytotal / (wtotal * wtotal);
            }
            catch (Exception)
            {
                return 0.0;
            }
        }

        /// <summary>
        /// This is the output for the NxN Covariance Matrix
        /// </summary>
        /// <param name="column1"></param>
        /// <returns></returns>
        public double[] Covall(int column1)
        {
            double[] output = new double[ncolumns];
            try
            {
                double xytotal = 0.0;
                double xtotal = 0.0;
                double ytotal = 0.0;
                double wtotal = 0.0;
                double[] row2 = new double[weights.Count()];
                for (int i = 0; i < nrows; i++)
                {
                    if (weights[i] > 0.0 && !missingvalues.Contains(list[i][column1]))
                    {
                        row2[i] = weights[i];
                    }
                }

                for (int ic = 0; ic < ncolumns; ic++)
                {
                    wtotal = 0.0;
                    xytotal = 0.0;
                    xtotal = 0.0;
                    ytotal = 0.0;
                    for (int i = 0; i < nrows; i++)
                    {
                        if (row2[i] > 0.0 && !missingvalues.Contains(list[i][ic]))
                        {
                            xytotal += list[i][column1] * list[i][ic] * row2[i];
                            xtotal += list[i][column1] * row2[i];
                            ytotal += list[i][ic] * row2[i];
                            wtotal += row2[i];
                        }
                    }

                    output[ic] = wtotal > 0 ? xytotal / wtotal - xtotal * ytotal / (wtotal * wtotal) : 0.0;
                }

                return output;
            }
            catch (Exception)
            {
                return output;
            }
        }

        private void CreateCovarianceMatrix(DataTable inputData, string[] variableNames, string weightName)
        {
            var numThreads = Environment.ProcessorCount * 2;
            trace = 0.0;
            covariancematrix = new double[ncolumns][];
            var smartThreadPool = new SmartThreadPool(100000, numThreads);
            for (int i = 0; i < ncolumns; i++)
            {
                smartThreadPool.QueueWorkItem(CovallDt, inputData, variableNames[i], variableNames, weightName);
            }
            smartThreadPool.WaitForIdle();
            smartThreadPool.Shutdown();
            double[] sd = new double[ncolumns];
            for (int i = 0; i < ncolumns; i++)
            {
                for (int j = 0; j < ncolumns; j++)
                {
                    if (i == j && covariancematrix[i][j] > 0)
                    {
                        sd[i] = Math.Sqrt(covariancematrix[i][j]);
                    }
                }
            }

            correlationmatrix = new double[ncolumns][];
            for (int i = 0; i < ncolumns; i++)
            {
                double[] row = new double[ncolumns];
                for (int j = 0; j < ncolumns; j++)
                {
                    row[j] = covariancematrix[i][j] / (sd[i] * sd[j]);
                }

                correlationmatrix[i] = row;
            }
        }

        /// <summary>
        /// This is the calculates the Covariances
        /// </summary>
        /// <param name="column1"></param>
        /// <param name="column2"></param>
        /// <returns>The Covariance</returns>
        public double Cov(DataTable inputData, string column1, string column2, string weightName)
        {
            try
            {
                double xytotal = 0.0;
                double xtotal = 0.0;
                double ytotal = 0.0;
                double wtotal = 0.0;
                for (int i = 0; i < nrows; i++)
                {
                    var row = inputData.Rows[i];
                    double weight = (double)row[weightName];
                    if (weight > 0.0 && !missingvalues.Contains((double)row[column1]) && !missingvalues.Contains((double)row[column2]))
                    {
                        xytotal += (double)row[column1] * (double)row[column2] * weight;
                        xtotal += (double)row[column1] * weight;
                        ytotal += (double)row[column2] * weight;
                        wtotal += weight;
                    }
                }

                return wtotal > 0 ? xytotal / wtotal - xtotal * ytotal / (wtotal * wtotal) : 0.0;
            }
            catch (Exception)
            {
                return 0.0;
            }
        }

        /// <summary>
        /// This is the output for the NxN Covariance Matrix
        /// </summary>
        /// <param name="inputData"></param>
        /// <param name="column1"></param>
        /// <param name="variableNames"></param>
        /// <param name="weightName"></param>
        /// <returns></returns>
        public void CovallDt(DataTable inputData, string column1, string[] variableNames, string weightName)
        {
            var index1 = Array.IndexOf(variableNames, column1);
            var index2 = Array.IndexOf(variableNames, variableNames[0]);
            double[] output = new double[ncolumns];
            try
            {
                for (int i = 0; i < ncolumns; i++)
                {
                    var column2 = variableNames[i];
                    double wtotal = 0.0;
                    double xytotal = 0.0;
                    double xtotal = 0.0;
                    double ytotal = 0.0;
                    for (int j = 0; j < nrows; j++)
                    {
                        var row = inputData.Rows[j];
                        var weight = (double)row[weightName];
                        var xTemp = (double)row[column1];
                        var yTemp = (double)row[column2];
                        if (weight > 0 && !missingvalues.Contains(xTemp) && !missingvalues.Contains(yTemp))
                        {
                            xytotal += xTemp * yTemp * weight;
                            xtotal += xTemp * weight;
                            ytotal += yTemp * weight;
                            wtotal += weight;
                        }
                    }

                    output[i] = wtotal > 0 ? xytotal / wtotal - xtotal * ytotal / (wtotal * wtotal) : 0.0;
                }

                covariancematrix[index1 - index2] = output;
                lock (covariancematrix) trace += covariancematrix[index1 - index2][index1 - index2];
            }
            catch (Exception exception)
            {
                covariancematrix[index1] = output;
                lock (covariancematrix) trace += covariancematrix[index1][index1];
                throw exception;
            }
        }

        private double[] Calcmeans(DataTable inputdata, string[] variableNames, string weightName)
        {
            double[] output = new double[ncolumns];
            try
            {
                double[] weights = new double[ncolumns];
                for (int i = 0; i < ncolumns; i++)
                {
                    for (int j = 0; j < nrows; j++)
                    {
                        DataRow row = inputdata.Rows[j];
                        double weight = row.Field<double>(weightName);
                        if (weight > 0.0 && !missingvalues.Contains(row.Field<double>(variableNames[i])))
                        {
                            output[i] += row.Field<double>(variableNames[i]) * weight;
                            weights[i] += weight;
                        }
                    }

                    output[i] /= weights[i];
                }
            }
            catch { }

            return output;
        }

        /// <summary>
        /// This does the Singular Value Decomposition of the correlation matrix using the DotNetMatrix library
        /// </summary>
        private void SVD()
        {
            GeneralMatrix m = new GeneralMatrix(correlationmatrix);
            SingularValueDecomposition svd = new SingularValueDecomposition(m);
            eigenvalues = svd.SingularValues;
            loadings = svd.GetV().ArrayCopy;
            rotatedLoadings = svd.GetVarimaxV().Array;
        }

        /// <summary>
        /// This does the Singular Value Decomposition of the correlation matrix using the DotNetMatrix library
        /// </summary>
        /// <param name="minVariance"></param>
        private void SVD(double minVariance)
        {
            int i = 0;
            GeneralMatrix m = new GeneralMatrix(correlationmatrix);
            SingularValueDecomposition svd = new SingularValueDecomposition(m);
            eigenvalues = svd.SingularValues;
            if (minVariance > 0.0)
            {
                double eigtemp = 0.0;
                double total = eigenvalues.Sum();
                foreach (double eig in eigenvalues)
                {
                    eigtemp += eig;
                    i++;
                    if ((eigtemp / total >= minVariance))
                    {
                        break;
                    }
                }
            }

            loadings = svd.GetV().ArrayCopy;
            if (i == 0)
            {
                rotatedLoadings = svd.GetVarimaxV().Array;
            }
            else
            {
                rotatedLoadings = svd.GetVarimaxV(i).Array;
            }
        }

        /// <summary>
        /// This overloaded SVD designates the number of factors to extract and recalculates the SVD
        /// </summary>
        /// <param name="nFactors"></param>
        private void SVD(int nFactors)
        {
            GeneralMatrix m = new GeneralMatrix(correlationmatrix);
            SingularValueDecomposition svd = new SingularValueDecomposition(m);
            eigenvalues = svd.SingularValues;
            loadings = svd.GetV().ArrayCopy;
            if (nFactors <= 0)
            {
                rotatedLoadings = svd.GetVarimaxV().Array;
            }
            else
            {
                rotatedLoadings = svd.GetVarimaxV(nFactors).Array;
            }
        }

        /// <summary>
        /// Calculates the Intraclass Correlation
        /// </summary>
        private void IntraclassCorrelation()
        {
            double numerator = 0.0;
            double denominator = 0.0;
            for (int i = 0; i < ncolumns; i++)
            {
                for (int j = 0; j < ncolumns; j++)
                {
                    if (i == j)
                    {
                        numerator += covariancematrix[i][j];
                    }

                    denominator += covariancematrix[i][j];
                }
            }

            intraclass = (double)ncolumns / (ncolumns - 1) * (1.0 - numerator / denominator);
        }

        private void CalculateFactorScores()
        {
            GeneralMatrix c = new GeneralMatrix(rotatedLoadings);
            GeneralMatrix v = new GeneralMatrix(list);
        }

        /// <summary>
        /// This is the method to return the list of values in the variance analysis matrix
        /// </summary>
        /// <returns>The double array of the matrix</returns>
        public double[][] List()
        {
            return list;
        }

        public double[] Weights()
        {
            return weights;
        }

        public int Nrows()
        {
            return nrows;
        }


        public int Ncolumns()
        {
            return ncolumns;
        }

        public double[] MissingValues()
        {
            return missingvalues;
        }

        public double[][] CovarianceMatrix()
        {
            return covariancematrix;
        }

        public double[][] CorrelationMatrix()
        {
            double[] sd = new double[ncolumns];
            for (int i = 0; i < ncolumns; i++)
            {
                for (int j = 0; j < ncolumns; j++)
                {
                    if (i == j) { sd[i] = Math.Sqrt(covariancematrix[i][j]); }
                }
            }

            double[][] correlation = new double[ncolumns][];
            for (int i = 0; i < ncolumns; i++)
            {
                double[] row = new double[ncolumns];
                for (int j = 0; j < ncolumns; j++)
                {
                    row[j] = sd[i] * sd[j] > 0.0 ? covariancematrix[i][j] / (sd[i] * sd[j]) : 0.0;
                }

                correlation[i] = row;
            }

            return correlation;
        }

        public double[] EigenValues()
        {
            return eigenvalues;
        }

        public double[][] Loadings()
        {
            return loadings;
        }

        public double[][] VarmxLoadings()
        {
            return rotatedLoadings;
        }

        public double[][] VarmxLoadings(int nFactors)
        {
            SVD(nFactors);
            return rotatedLoadings;
        }

        public double IntraClass()
        {
            return intraclass;
        }

        public double[][] FactorScores()
        {
            GeneralMatrix a = new GeneralMatrix(correlationmatrix).Inverse();
            GeneralMatrix c = new GeneralMatrix(rotatedLoadings);
            double[][] d = a.Multiply(c).Array;
            GeneralMatrix v = new GeneralMatrix(list);
            var ones = new GeneralMatrix(v.RowDimension, 1, 1.0);
            v.Standardize(double.MinValue, ones, 2);
            var factoscores = v.Multiply(new GeneralMatrix(d));
            return factoscores.Array;
        }
    }
}
