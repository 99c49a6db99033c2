/*
 * Binds the shared tests to the WpfApplication2 evaluator, building a fresh Evaluator on each call
 * just as the ExpressionCalculator test class does. Variables are copied into VariableMapper, and
 * the second-pass flag is set only when some are given. Extra tests cover unary minus before
 * numbers, names and brackets, and the inverse-trigonometry and square-root functions. They also
 * check reuse of one Evaluator, ExpressionMemory recall order, and how Resolve returns a double,
 * with 0 when the result stays symbolic.
 */
using System;
using System.Collections.Generic;
using WpfApplication2;
using Xunit;

namespace CalculatorTests
{
    /// <summary>
    /// 002_WpfApplication2, called as its MainWindow.EvaluateExpression calls the evaluator.
    /// </summary>
    public class WpfApplication2Tests : EvaluatorTests
    {
        protected override string Evaluate(string text, Dictionary<string, double> variables = null)
        {
            // Null becomes an empty map so that the loop and the Count check below need no null
            // test.
            variables = variables ?? new Dictionary<string, double>();
            var evaluator = new Evaluator();
            foreach (var item in variables)
            {
                evaluator.VariableMapper.Add(item.Key, item.Value);
            }
            // The flag is true only when at least one variable was supplied, so unbound names come
            // back as text.
            return evaluator.ResolveAsString(new Symbol { Expression = text }, variables.Count > 0);
        }

        [Fact]
        public void UnaryMinusAndBrackets()
        {
            Assert.Equal("1", Evaluate("(-2+3)"));
            // The inner group is -2+1 = -1, so 5-(-1) = 6.
            Assert.Equal("6", Evaluate("5-(-2+1)"));
            Assert.Equal("-5", Evaluate("(-2*3+1)"));
            // A minus before a bracket negates the whole group: -(2+3) = -5.
            Assert.Equal("-5", Evaluate("-(2+3)"));
            Assert.Equal("-2", Evaluate("-(x)", new Dictionary<string, double> { { "x", 2 } }));
            // The leading minus applies to x alone: -5-2 = -7.
            Assert.Equal("-7", Evaluate("-x-y", new Dictionary<string, double> { { "x", 5 }, { "y", 2 } }));
            Assert.Equal("-5", Evaluate("(-(2+3))"));
            // A minus straight after an operator is read as negation: 2*(-3) = -6.
            Assert.Equal("-6", Evaluate("2*-3"));
        }

        [Fact]
        public void FunctionButtonNames()
        {
            // Inverse functions return degrees: asin(0.5) = 30°, acos(0.5) = 60°, atan(1) = 45°.
            Assert.Equal(30, Number("ASIN(0.5)"), 9);
            Assert.Equal(60, Number("ACOS(0.5)"), 9);
            Assert.Equal(45, Number("ATAN(1)"), 9);
            Assert.Equal("4", Evaluate("SQRT(16)"));
        }

        [Fact]
        public void OneEvaluatorResolvesAgainAfterASuccessOrAFailure()
        {
            var evaluator = new Evaluator();
            Assert.Equal("2", evaluator.ResolveAsString(new Symbol { Expression = "1+1" }));
            Assert.Equal("1", evaluator.ResolveAsString(new Symbol { Expression = "-2+3" }));
            Assert.Throws<Exception>(() => evaluator.ResolveAsString(new Symbol { Expression = "2*+3" }));
            // Resolve gives a double rather than a string, and after the failure above it still
            // yields 1.
            Assert.Equal(1, evaluator.Resolve(new Symbol { Expression = "-2+3" }));
        }

        [Fact]
        public void MemoryWalksBackFromTheNewestAndWraps()
        {
            var memory = new ExpressionMemory();
            for (var i = 0; i < 3; i++)
            {
                memory.Add(new CalculatorMemento(i.ToString(), null));
            }

            // Three adds of 0, 1, 2 come back newest first as 2, 1, 0, then wrap to 2.
            Assert.Equal(new[] { "2", "1", "0", "2" },
                new[] { memory.Get().Expression, memory.Get().Expression, memory.Get().Expression, memory.Get().Expression });

            memory.Clear();
            // Once cleared, Get returns null instead of throwing.
            Assert.Null(memory.Get());
        }

        [Fact]
        public void ResolveReturnsTheNumberOrZeroForASymbolicResult()
        {
            Assert.Equal(7, new Evaluator().Resolve(new Symbol { Expression = "1+2*3" }));
            // "x+1" has no value for x, so Resolve cannot produce a number and returns 0.
            Assert.Equal(0, new Evaluator().Resolve(new Symbol { Expression = "x+1" }));
        }
    }
}
