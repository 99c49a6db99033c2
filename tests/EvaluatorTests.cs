/*
 * Shared xUnit checks that every subclass inherits and runs against its own program's evaluator.
 * Each subclass supplies Evaluate, which turns expression text plus optional variable values into
 * the evaluator's result string. Number parses that string so that results can be compared as
 * numbers within a tolerance. The tests cover operator precedence, decimal points under a comma
 * culture, degree-based trigonometry, expressions left symbolic when variables are unbound, and
 * the exception messages raised for malformed input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Xunit;

namespace CalculatorTests
{
    /// <summary>
    /// The jobs both programs' evaluators share. Each program's test class calls its own evaluator
    /// as its MainWindow.EvaluateExpression does.
    /// </summary>
    public abstract class EvaluatorTests
    {
        /// <summary>
        /// Implementations return the evaluator's result string; when no variable values are given,
        /// names stay in the output as text (see the "(x + 1)" case).
        /// </summary>
        protected abstract string Evaluate(string text, Dictionary<string, double> variables = null);

        protected double Number(string text, Dictionary<string, double> variables = null)
        {
            // Parses with the current culture; the comma-culture test compares strings and does
            // not call this.
            return double.Parse(Evaluate(text, variables));
        }

        [Fact]
        public void Arithmetic()
        {
            Assert.Equal("7", Evaluate("1+2*3"));
            Assert.Equal("1", Evaluate("7 % 3"));
            Assert.Equal("6", Evaluate("3!"));
            // Unary minus inside the exponent: 2^-2 = 1/2² = 0.25.
            Assert.Equal(0.25, Number("2^-2"));
            Assert.Equal("20", Evaluate("(2+3)*4"));
            Assert.Equal("-1", Evaluate("-3+2"));
            // '^' and '!' bind tighter than '*', and '^' groups from the right.
            Assert.Equal("18", Evaluate("2*3^2"));
            // Right grouping gives 2^(3^2) = 2^9 = 512, where left grouping would give (2^3)^2 =
            // 64.
            Assert.Equal("512", Evaluate("2^3^2"));
            // Factorial applies to 3 alone: 2*(3!) = 2*6 = 12, not (2*3)! = 720.
            Assert.Equal("12", Evaluate("2*3!"));
        }

        [Fact]
        public void DecimalPointUnderACommaCulture()
        {
            var culture = CultureInfo.CurrentCulture;
            // de-DE uses ',' as its decimal separator, so these asserts check that '.' is still
            // read and written.
            CultureInfo.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.Equal("2.5", Evaluate("1.5+1"));
                Assert.Equal("3", Evaluate("x*1.5", new Dictionary<string, double> { { "x", 2 } }));
            }
            finally
            {
                // Restoring in finally keeps a failed assert from leaving de-DE set for later
                // tests on this thread.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void FunctionsTakeDegrees()
        {
            // SIN(30) = 0.5 only when the argument is in degrees; the precision of 9 decimal
            // places absorbs rounding error.
            Assert.Equal(0.5, Number("SIN(30)"), 9);
            Assert.Equal(0.5, Number("COS(60)"), 9);
            Assert.Equal(1, Number("TAN(45)"), 9);
            Assert.Equal(Math.E, Number("EXP(1)"), 9);
            // LN is the natural log and LOG is base 10: log10(100) = 2.
            Assert.Equal(0, Number("LN(1)"), 9);
            Assert.Equal(2, Number("LOG(100)"), 9);
        }

        [Fact]
        public void FunctionAfterAnOperatorOrAUnaryMinus()
        {
            Assert.Equal(1, Number("2*SIN(30)"), 9);
            Assert.Equal(-0.5, Number("-SIN(30)"), 9);
            // The functions nest and feed an exponent: LN(EXP(3)) = 3, then 2^3 = 8.
            Assert.Equal(8, Number("2^LN(EXP(3))"), 9);
            Assert.Equal(0.5, Number("1-SIN(30)"), 9);
            Assert.Equal(1, Number("2*SIN(x)", new Dictionary<string, double> { { "x", 30 } }), 9);
            // With no value for x, the result is the bracketed expression tree as text rather than
            // a number.
            Assert.Equal("(2 * ( SIN( x )))", Evaluate("2*SIN(x)"));
        }

        [Fact]
        public void VariablesAreSubstitutedInTheSecondPass()
        {
            var x = new Dictionary<string, double> { { "x", 4 } };
            Assert.Equal("5", Evaluate("x+1", x));
            Assert.Equal("(x + 1)", Evaluate("x+1"));
            Assert.Equal("-4", Evaluate("-x", x));
            // Only x is bound, so the result mixes its value 4 with the unresolved name y.
            Assert.Equal("(4 + y)", Evaluate("x+y", x));
        }

        [Fact]
        public void MalformedExpressionsThrowTheMessageTheWindowShows()
        {
            // StartsWith is used because each message may go on past the bracketed copy of the
            // input.
            Assert.StartsWith("Expression needs to end with a parenthesis [ (2+3 ]",
                Assert.Throws<Exception>(() => Evaluate("(2+3")).Message);
            Assert.StartsWith("An error occurred while procession the expression [ 2*+3 ]",
                Assert.Throws<Exception>(() => Evaluate("2*+3")).Message);
            Assert.StartsWith("An error occurred while procession the expression [ -$ ]",
                Assert.Throws<Exception>(() => Evaluate("-$")).Message);
            Assert.StartsWith("Expression can not have a decimal point without an accompanying digits. Expression [ 1. ]",
                Assert.Throws<Exception>(() => Evaluate("1.")).Message);
            // Empty input gets the generic message with nothing between the brackets.
            Assert.StartsWith("An error occurred while procession the expression [  ]",
                Assert.Throws<Exception>(() => Evaluate("")).Message);
            Assert.StartsWith("Function must be imediately followed by parenthesis.",
                Assert.Throws<Exception>(() => Evaluate("SIN 30")).Message);
        }
    }
}
