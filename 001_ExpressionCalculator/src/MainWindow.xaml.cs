using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace ExpressionCalculator
{
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Replaced wholesale by RECALL, so any consumer holding the previous collection keeps the
        /// old list; nothing here raises a property change.
        /// </summary>
        public ObservableCollection<VariableDefinition> VariableList { get; set; }

        /// <summary>
        /// One memory per window; stored entries live only as long as the window does.
        /// </summary>
        private readonly ExpressionMemory _expressionMemory = new ExpressionMemory();
        
        /// <summary>
        /// Constructor. Sets the initial focus on text box
        /// </summary>
        public MainWindow()
        {
            InitializeComponent();
            VariableList = new ObservableCollection<VariableDefinition>();
            FocusManager.SetFocusedElement(this, exprBox);           
        }
        
        /// <summary>
        /// Handles event of the button click and restores the focus to the text box
        /// </summary>
        private void OnButtonClick(object sender, RoutedEventArgs eventArgs)
        {
            var button = sender as Button;
            if (button != null)
            {
                var value = button.Content.ToString();
                ButtonOperation(value);
                FocusManager.SetFocusedElement(this, exprBox);
                // Moves the caret after the button's text so further typing or buttons continue at
                // the end of the expression.
                exprBox.CaretIndex = exprBox.GetLineLength(0);
            }
        }

        /// <summary>
        /// Calculator keyboard operation
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e)
        {
           // Return evaluates even when SHIFT is on; the SHIFT+C clear below is checked
           // independently, so both can run on one key only if the key is C.
           if (e.Key == Key.Return)
           {
                EvaluateExpression();
           }
            if (e.Key == Key.C && shiftButton.IsChecked == true)
            {
                Clear();
                // Clear already empties the variable list, so this repeats that step.
                this.VariableList.Clear();
                e.Handled = true;
            }
        }

        /// <summary>
        /// Clears expression presenter
        /// </summary>
        private void Clear()
        {
            exprBox.Text = string.Empty;
            this.VariableList.Clear();
        }

        /// <summary>
        /// Adds the expression and variable list to expression memory as a CalculatorMemento
        /// </summary>
        private void SaveMemento()
        {
            // A copy of the VariableList is stored, so a later DEFINE or CLEAR leaves this memento
            // as it was; the VariableDefinition items themselves are shared.
            _expressionMemory.Add(new CalculatorMemento(exprBox.Text, new ObservableCollection<VariableDefinition>(this.VariableList)));
        }

        /// <summary>
        /// Restores the expression and variable list from expression memory as a CalculatorMemento  
        /// </summary>
        private void RestoreMemento()
        {
            var memento = _expressionMemory.Get();
            if(memento != null)
            {
                this.exprBox.Text = memento.Expression;
                // Swaps in a copy of the stored collection, so editing the restored list leaves the
                // stored memento as it was.
                this.VariableList = new ObservableCollection<VariableDefinition>(memento.VariableList);
            }
        }

        /// <summary>
        /// Performs the calculator actions
        /// Evaluates the operation and displays the result based on the value
        /// expression string in the text box
        /// </summary>
        private void ButtonOperation(string value)
        {
            switch (value)
            {
                // Delete last symbol on the expression
                case "BKSP":
                    if (exprBox.Text.Length > 0)
                        exprBox.Text = exprBox.Text.Substring(0, exprBox.Text.Length - 1);
                    break;
                // Clear expression on the screen
                case "CLEAR":
                    Clear(); 
                    break;

                // Restores the expression and variable list from Expression memory
                case "RECALL":
                    RestoreMemento();
                    break;
                // Saves the expression and variable list to Expression memory
                case "STORE":
                    SaveMemento();
                    break;

                // Clear memory
                case "CLR M+":
                    _expressionMemory.Clear();
                    break;

                //Evaluates the expression
                case "=":
                    EvaluateExpression();
                    break;

                //Perfroms Factorial (postfix)
                case "N!":
                    exprBox.Text += "!";
                    break;
                //Plus minus unary operator
                case "+/-":
                    // A selection takes priority; with no selection the whole text is negated, and
                    // empty text is left unchanged.
                    if (!string.IsNullOrEmpty(exprBox.SelectedText))
                    {
                        int start = exprBox.SelectionStart;
                        // End is exclusive, so Substring(end) in the transformation keeps
                        // everything after the selection.
                        int end = start + exprBox.SelectedText.Length;
                        PerformPlusMinusTransformation(exprBox.SelectedText, start, end);
                    }
                    else if (exprBox.Text.Length > 0)
                        PerformPlusMinusTransformation(exprBox.Text, 0, exprBox.Text.Length);
                    break;
                case "1/x":
                    exprBox.Text = "1 / ( " + exprBox.Text + " )";
                    break;
                case "x^2":
                    // Wraps the whole current text, not just the last number, so "2+3" becomes " (
                    // 2+3 )^2".
                    exprBox.Text = " ( " + exprBox.Text + " )^2";
                    break;
                case "x^3":
                    exprBox.Text = " ( " + exprBox.Text + " )^3";
                    break;
                case "x^y":
                    // Leaves a trailing "^ " so the next entry supplies the exponent.
                    exprBox.Text = " ( " + exprBox.Text + " )^ ";
                    break;
                case "PI":
                    // Written with '.' as the decimal point, which the evaluator reads in every
                    // culture.
                    exprBox.Text = exprBox.Text + Math.PI.ToString(CultureInfo.InvariantCulture);
                    break;
                case "DEFINE":
                    // Modal; the dialog edits the same VariableList instance that evaluation reads
                    // afterwards.
                    DefinitionWindow definitionWindow = new DefinitionWindow(this.VariableList);
                    definitionWindow.ShowDialog();
                    break;
                default:
                    exprBox.Text += value;
                    break;
            }
            MoveCaretToEnd();
        }

        /// <summary>
        /// Performs Plus Minus unary operation
        /// </summary>
        /// <param name="value">string expression</param>
        /// <param name="start">Start position on the selected string</param>
        /// <param name="end">End position on the selected string</param>
        private void PerformPlusMinusTransformation(string value, int start, int end)
        {
            // Single-character or empty input goes to the else branch and is always wrapped, e.g.
            // "5" -> "(-(5))".
            if (!string.IsNullOrEmpty(value) && value.Length > 1)
            {
                if (value[0] == '(')
                {
                    // (238*67) +50 where (238*67) selected -> (-(238*67)) + 50 // when +Minus operator applied
                    if (value[1] != '-')
                        value = "(-(" + value.Substring(1) + ")";
                    else// (-(238*67)) selected -> (238*67) // when +Minus operator applied
                    {
                        // The ')' that closes the "(-" ends it; text after it stays, and without one
                        // only the "(-" goes: (-(238*67)) + 50 -> (238*67) + 50
                        int close = 2;
                        for (int depth = 0; close < value.Length && (value[close] != ')' || depth > 0); close++)
                            depth += value[close] == '(' ? 1 : value[close] == ')' ? -1 : 0;
                        value = value.Substring(2, close - 2) + (close < value.Length ? value.Substring(close + 1) : string.Empty);
                    }

                }
                else if (value[0] != '-') // 238*67-50 where 238*67 selected ->  (-(238*67))-50
                    value = "(-(" + value + "))";
                else// -(238-67) + 50 where non of the values are selected -> (238-67) + 50 
                    value = value.Substring(1);

                // Splices the transformed text back between the untouched parts, so start and end
                // must index the current text.
                var firstPart = exprBox.Text.Substring(0, start);
                var lastPart = exprBox.Text.Substring(end);
                exprBox.Text = firstPart + value + lastPart;
            }
            else// if only one character is selected - 5 where 5 selected -> (-(5))
            {
                value = "(-("+ value + "))";
                var firstPart = exprBox.Text.Substring(0, start);
                var lastPart = exprBox.Text.Substring(end);
                exprBox.Text = firstPart + value + lastPart;
            }
        }

        /// <summary>
        /// Performs Expression resolution
        /// </summary>
        private void EvaluateExpression()
        {
            var resolver = new Evaluator();
            Symbol expression = new Symbol
            {
                Expression = exprBox.Text
            };
            // Tells the resolver whether any variables were supplied; true only when at least one
            // definition exists.
            var useVariables = false;
            try
            {
                if (VariableList != null)
                {
                    foreach (var item in VariableList)
                    {
                        // Name is used as the key; the surrounding try turns a failing Add into
                        // the message shown in the box.
                        resolver.VariableMapper.Add(item.Name, item.Value);
                    }
                    if (VariableList.Count > 0)
                        useVariables = true;
                }
                var result = resolver.ResolveAsString(expression, useVariables);
                
                exprBox.Text = result;
            }
            catch(System.Exception ex)
            {
                // Errors replace the expression with the exception message, so the typed input is
                // lost on failure.
                exprBox.Text = ex.Message;
            }
            MoveCaretToEnd();
        }

        /// <summary>
        /// Sets the carret position to the end of the expression
        /// </summary>
        private void MoveCaretToEnd()
        {
            // Only line 0's length is used, which matches the end of the text while the box holds
            // a single line.
            exprBox.CaretIndex = exprBox.GetLineLength(0);
        }
    }
}
