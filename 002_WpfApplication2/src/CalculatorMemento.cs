using System.Collections.ObjectModel;

namespace WpfApplication2
{
    /// <summary>
    /// Memento stores Calculation state.
    /// </summary>
    internal class CalculatorMemento
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalculatorMemento"/> class.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="list">The list.</param>
        public CalculatorMemento(string expression, ObservableCollection<VariableDefinition> list)
        {
            // The list is stored by reference; SaveMemento passes a copy, so later edits to the
            // window's list do not show up in this memento.
            Expression = expression;
            VariableList = list;
        }
        //expression
        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        /// <value>The expression.</value>
        public string Expression { get; set; }
        /// <summary>
        /// Gets or sets the variable list.
        /// </summary>
        /// <value>The variable list.</value>
        public  ObservableCollection<VariableDefinition>  VariableList { get; set; }
    }
}
