/*
 * Fits a weighted least-squares linear model with an intercept and exposes its coefficients,
 * fitted values, R squared and a standard error; the constructor does all the work, and the
 * properties only read what it stored.
 */
using DotNetMatrix;
using System;
using System.Linq;

namespace Calculator
{
    public class Regression
    {
        GeneralMatrix yhat, beta;
        double rSquare, sterror;
        public Regression(double[][] x, double[] y, double[] weights)
        {
            GeneralMatrix xMatrix = new GeneralMatrix(x);
            // Appends a column of ones, so the last entry of Beta is the intercept.
            xMatrix = xMatrix.AddColumn(new GeneralMatrix(xMatrix.RowDimension, 1, 1));
            GeneralMatrix yMatrix = new GeneralMatrix(y, y.Count());
            GeneralMatrix wgts = new GeneralMatrix(weights, weights.Count());

            GeneralMatrix weightsPower = wgts.Power(0.5);

            // Scaling both sides by the square roots of the weights makes the products below the
            // weighted normal equations, beta = (X'WX)^-1 X'Wy.
            xMatrix = xMatrix.ArrayMultiply(weightsPower);
            yMatrix = yMatrix.ArrayMultiply(weightsPower);

            GeneralMatrix t1 = xMatrix.Transpose().Multiply(xMatrix);
            GeneralMatrix t3 = xMatrix.Transpose().Multiply(yMatrix);

            beta = t1.Inverse().Multiply(t3);
            // Fitted values use the unscaled predictors, so they are on the scale of y.
            yhat = new GeneralMatrix(x).AddColumn(new GeneralMatrix(xMatrix.RowDimension, 1, 1)).Multiply(beta);
            yhat.GetDataTable();
            rSquare = Math.Pow(yhat.Correlate(new GeneralMatrix(y, y.Count())).Array[0][0], 2);
            Descriptive yD = new Descriptive(y, weights);
            // The standard error scales the weighted standard deviation of y by sqrt(1 - R
            // squared); e.g. R squared 0.75 and SD 2 give 1.
            sterror = Math.Sqrt(1 - rSquare) * yD.Result.StdDev;
        }
        public double Rsquared { get { return rSquare; } }
        public double StError { get { return sterror; } }
        public double[] yHat { get { return yhat.Transpose().Array[0]; } }
        public double[] Beta { get { return beta.Transpose().Array[0]; } }
    }
}
