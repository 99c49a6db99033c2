/*
 * Binds the shared tests to the ExpressionCalculator evaluator. Evaluate builds a fresh Evaluator
 * on each call, copies the given variables into its VariableMapper, and asks for the string
 * result. Extra tests cover negative bases raised to powers, reuse of one Evaluator after a
 * success or a failure, and the order in which ExpressionMemory returns stored expressions.
 */
using System;
using System.Collections.Generic;
using ExpressionCalculator;
using Xunit;

namespace CalculatorTests
{
    /// <summary>
    /// 001_ExpressionCalculator, called as its MainWindow.EvaluateExpression calls the evaluator.
    /// </summary>
    public class ExpressionCalculatorTests : EvaluatorTests
    {
        protected override string Evaluate(string text, Dictionary<string, double> variables = null)
        {
            // Null becomes an empty map so that the loop and the Count check below need no null
            // test.
            variables = variables ?? new Dictionary<string, double>();
            var resolver = new Evaluator();
            foreach (var item in variables)
            {
                resolver.VariableMapper.Add(item.Key, item.Value);
            }
            // The second argument is true only when at least one variable was supplied; otherwise
            // names stay symbolic.
            return resolver.ResolveAsString(new Symbol { Expression = text }, variables.Count > 0);
        }

        [Fact]
        public void NegativeBaseRaisedToAPower()
        {
            Assert.Equal("4", Evaluate("(-2)^2"));
            Assert.Equal("-8", Evaluate("(-2)^3"));
            Assert.Equal("9", Evaluate(" ( -3 )^2"));
            // A negative base with a fractional exponent has no real result, so the string parses
            // to NaN.
            Assert.True(double.IsNaN(Number("(-8)^0.5")));
        }

        [Fact]
        public void OneEvaluatorResolvesAgainAfterASuccessOrAFailure()
        {
            var resolver = new Evaluator();
            Assert.Equal("2", resolver.ResolveAsString(new Symbol { Expression = "1+1" }));
            Assert.Equal("1", resolver.ResolveAsString(new Symbol { Expression = "-2+3" }));
            // The failing call sits between two identical calls to show that an error leaves
            // nothing behind that spoils the next resolve.
            Assert.Throws<Exception>(() => resolver.ResolveAsString(new Symbol { Expression = "2*+3" }));
            Assert.Equal("1", resolver.ResolveAsString(new Symbol { Expression = "-2+3" }));
        }

        [Fact]
        public void MemoryWalksBackFromTheNewestAndWraps()
        {
            var memory = new ExpressionMemory();
            for (var i = 0; i < 3; i++)
            {
                memory.Add(new CalculatorMemento(i.ToString(), null));
            }

            // Get walks from the newest entry back: adding 0, 1, 2 gives 2, 1, 0, and the fourth
            // call wraps around to 2.
            Assert.Equal(new[] { "2", "1", "0", "2" },
                new[] { memory.Get().Expression, memory.Get().Expression, memory.Get().Expression, memory.Get().Expression });

            memory.Clear();
            // Once cleared, Get returns null instead of throwing.
            Assert.Null(memory.Get());
        }
    }
}
