/*
 * Runs a calculator window whose expression lives as text in exprBox. Button captions go through
 * ButtonOperation, which either rewrites the text or calls helpers for sign flipping, evaluation,
 * memory and variable definition. An Evaluator turns the text into a result using the user's
 * variables. STORE and RECALL move snapshots of the expression and the variables through
 * ExpressionMemory. Most actions end with the caret at the end of the text.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace WpfApplication2
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        private ObservableCollection<VariableDefinition> _variableList;
        public ObservableCollection<VariableDefinition> VariableList
        {
            get { return _variableList; }
            set { _variableList = value; }
        }

        /// <summary>
        /// There is one memory per window; snapshots survive CLEAR and the Shift+C reset and are
        /// dropped only by CLR M+.
        /// </summary>
        private ExpressionMemory _expressionMemory = new ExpressionMemory();

        public MainWindow()
        {
            InitializeComponent();
            VariableList = new ObservableCollection<VariableDefinition>();
            // Puts keyboard focus in the expression box at startup so typed keys go there.
            FocusManager.SetFocusedElement(this, exprBox); 
        }

        private void OnButtonClick(object sender, RoutedEventArgs eventArgs)
        {
            Button button = sender as Button;
            if (button != null)
            {
                string value = button.Content.ToString();
                ButtonOperation(value);

                //перемещение фокуса на строку состояния и В ее конец.
                FocusManager.SetFocusedElement(this, exprBox); 
                // GetLineLength(0) measures the first line, which is the whole text when the box
                // holds one line.
                exprBox.CaretIndex = exprBox.GetLineLength(0);
            }
        }

        /// <summary>
        /// эмуляция нажатия кнопкок клавиатурой.
        /// Shift + C - полный сброс
        /// Enter - откомпилировать
        /// </summary>
        private void Window_KeyDown(object sender, KeyEventArgs e){
            if (e.Key == Key.Return) { EvaluateExpression(); }
            // The reset requires shiftButton to be checked, not the keyboard Shift key.
            if ((e.Key == Key.C) && (shiftButton.IsChecked == true))
            {
                Clear();
                VariableList.Clear();
               e.Handled = true;
            }
        }

        private void Clear()
        {
            exprBox.Text = string.Empty;
            VariableList.Clear();
        }

        private void SaveMemento()
        {
            // Copies the variables into a new collection, so later adds or removals in
            // VariableList leave the stored snapshot as it was.
            _expressionMemory.Add(new CalculatorMemento(exprBox.Text, new ObservableCollection<VariableDefinition>(VariableList)));
        }

        private void RestoreMemento()
        {
            // Repeated RECALL presses step back through the snapshots, newest first, wrapping
            // around; nothing happens when memory is empty.
            CalculatorMemento memo = _expressionMemory.Get();
            if (memo != null)
            {
                exprBox.Text = memo.Expression;
                // Copies again so edits after a recall don't alter the snapshot, and the same one
                // can be recalled later.
                VariableList = new ObservableCollection<VariableDefinition>(memo.VariableList);
            }
        }

        /// <summary>
        /// Known captions are commands; any other caption, such as a digit or operator, is appended
        /// as typed.
        /// </summary>
        private void ButtonOperation(string value)
        {
            switch (value)
            {
                case "BKSP":
                    if (exprBox.Text.Length > 0)
                        exprBox.Text = exprBox.Text.Substring(0, exprBox.Text.Length - 1);
                    break;
                case "CLEAR": Clear(); break;
                case "RECALL": RestoreMemento(); break;
                case "STORE": SaveMemento(); break;
                case "CLR M+": _expressionMemory.Clear(); break;
                case "=": EvaluateExpression(); break;
                case "N!": exprBox.Text += "!"; break;
                case "+/-":
                    // With a selection only that span is sign-flipped; otherwise the whole
                    // expression is.
                    if (!string.IsNullOrEmpty(exprBox.SelectedText))
                    {
                        int startOfSelection = exprBox.SelectionStart;
                        int endOfSelection = startOfSelection + exprBox.SelectedText.Length;
                        PerformPlusMinusTransformation(exprBox.SelectedText, startOfSelection, endOfSelection);
                    }
                    else if (exprBox.Text.Length > 0){
                        PerformPlusMinusTransformation(exprBox.Text, 0, exprBox.Text.Length);
                    }
                    break;
                // These wrap the whole current expression, so 2+3 becomes 1 / ( 2+3 ) and not
                // 2+1/3.
                case "1/x": exprBox.Text = "1 / ( " + exprBox.Text + " )"; break;
                case "x^2": exprBox.Text = " ( " + exprBox.Text + " )^2"; break;
                case "x^3": exprBox.Text = " ( " + exprBox.Text + " )^3"; break;
                case "x^y": exprBox.Text = " ( " + exprBox.Text + " )^ "; break;
                // Inserts the value with '.' as the decimal point, which the evaluator reads in
                // every culture.
                case "PI": exprBox.Text += Math.PI.ToString(CultureInfo.InvariantCulture); break;
                case "DEFINE":
                    // The dialog gets the live VariableList, and ShowDialog blocks until it
                    // closes.
                    DefinitionWindow defWindow = new DefinitionWindow(VariableList);
                    defWindow.ShowDialog();                    
                    break;
                default: exprBox.Text += value; break;
            }
            MoveCaretToEnd();
        }

        private void PerformPlusMinusTransformation(string value, int start, int end)
        {
            // Four cases: "(-x)..." drops the "(-" prefix and the ")" that closes it, "(x" becomes
            // "(-(x)", "-x" becomes "x", anything else is wrapped as "(-(x))". A single character is
            // always wrapped.
            if (!string.IsNullOrEmpty(value) && value.Length > 1)
            {
                if (value[0] == '(')
                {
                    // For "(-5)+3" this gives "5+3"; without a closing ')' only the "(-" goes.
                    if (value[1] == '-')
                    {
                        // Scans from the first character after "(-" for the ')' at depth zero;
                        // depth is checked before it is updated, so nested pairs are skipped. For
                        // "(-(2+3))*4" the scan stops at index 7, giving "(2+3)*4".
                        int close = 2;
                        for (int depth = 0; close < value.Length && (value[close] != ')' || depth > 0); close++)
                            depth += value[close] == '(' ? 1 : value[close] == ')' ? -1 : 0;
                        value = value.Substring(2, close - 2) + (close < value.Length ? value.Substring(close + 1) : string.Empty);
                    }
                    else
                        value = "(-(" + value.Substring(1) + ")";
                }
                else if (value[0] == '-')
                {
                    // Removes only the leading minus, so "-5+3" becomes "5+3".
                    value = value.Substring(1);
                }
                else
                {
                    value = "(-(" + value + "))";
                }
            }
            else
            {
                // Reached for a single character, giving "(-(7))" for "7"; both callers pass
                // non-empty text.
                value = "(-(" + value + "))";
            }

            // start and end delimit the selection or the whole text, and the rewritten piece
            // replaces exactly that span.
            string head = exprBox.Text.Substring(0, start);
            string tail = exprBox.Text.Substring(end);
            exprBox.Text = head + value + tail;
        }

        private void EvaluateExpression()
        {
            // A new Evaluator is built on each call and fed the variables currently listed.
            Evaluator evaluator = new Evaluator();
            Symbol symbol = new Symbol();
            symbol.Expression = exprBox.Text;
            bool useVariables = false;
            try
            {
                if (VariableList != null)
                {
                    foreach (VariableDefinition variable in VariableList)
                        evaluator.VariableMapper.Add(variable.Name, variable.Value);
                    if (VariableList.Count > 0) useVariables = true;
                }
                exprBox.Text = evaluator.ResolveAsString(symbol, useVariables);
            }
            catch (Exception ex)
            {
                // Any failure, from adding a variable or from resolving, replaces the expression
                // with the exception message.
                exprBox.Text = ex.Message;
            }
            MoveCaretToEnd();
        }
        
        private void MoveCaretToEnd()
        { exprBox.CaretIndex = exprBox.GetLineLength(0); }
    }

}
