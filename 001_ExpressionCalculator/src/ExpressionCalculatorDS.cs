using System.Collections.ObjectModel;

namespace ExpressionCalculator
{
    /// <summary>
    /// This holds an expression text together with a variable list. It stores the list reference
    /// itself.
    /// </summary>
    class CalculatorMemento
    {
        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        /// <value>The expression.</value>
        public string Expression { get; set; }

        /// <summary>
        /// Gets or sets the variable list.
        /// </summary>
        /// <value>The variable list.</value>
        public ObservableCollection<VariableDefinition> VariableList { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatorMemento"/> class.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="list">The list.</param>
        public CalculatorMemento(string expression, ObservableCollection<VariableDefinition> list)
        {
            Expression = expression;
            VariableList = list;
        }
    }


    /// <summary>
    /// This is one row in the definition grid. Name and Value are edited directly through DataGrid
    /// binding.
    /// </summary>
    public class VariableDefinition
    {
        public string Name { get; set; }

        public double Value { get; set; }
    }
}
