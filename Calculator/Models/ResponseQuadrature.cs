/*
 * Plain data holders with no logic: a respondent id with a jagged array and a flat array of
 * likelihood values, and scoring keys that pair an item name with integer scores and their key
 * strings.
 */
using System.Collections.Generic;

namespace Calculator.Models {
    public class ResponseQuadrature {
        public ResponseQuadrature() {
        }

        public int RespondentId { get; set; }

        public double[][] ItemNodeLikelihoods { get; set; }

        public double[] TotalLikelihood { get; set; }

    }

    public class ScoreKey {
        public int Score { get; set; }
        public List<string> Keys { get; set; }
    }

    public class ScoringKey {
        public string ItemName { get; set; }
        public List<ScoreKey> ScoreKeys { get; set; }
    }
}
