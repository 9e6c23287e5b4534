namespace Calculator
{
    /// <summary>
    /// One item (or one score category of an item) with its 3PL parameters, the probability of a
    /// response at an ability Theta, and the response scored for a respondent.
    /// </summary>
    public class ItemResponseProbability
    {
        public double A { get; set; }
        public double B { get; set; }
        public double C { get; set; }
        public string Name { get; set; }
        public int Position { get; set; }
        public double Pr { get; set; }
        public double Score { get; set; }
        public double Theta { get; set; }
        public double ScoredResponse { get; set; }
    }
}
