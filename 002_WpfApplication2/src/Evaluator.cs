using System;
using System.Collections.Generic;
using System.Globalization;

namespace WpfApplication2
{
    /// <summary>
    /// Recursive-descent evaluator with one shared cursor, so an instance must not resolve two
    /// expressions at once. Sub-results that contain an undefined variable stay as text, which lets
    /// a partly symbolic expression come back as a string.
    /// </summary>
    public class Evaluator
    {
        /// <summary>
        /// Conversion factor from degrees to radians.
        /// </summary>
        private const double Degree = Math.PI / 180.0;

        /// <summary>
        /// Initializes a new instance of the <see cref="Evaluator"/> class.
        /// </summary>
        public Evaluator()
        {
            // Function names are matched case-sensitively against the scanned word, so "sin(30)"
            // is read as a variable and only the upper-case names become functions.
            _listOfFunctions.AddRange(new[] { "COS", "SIN", "TAN", "ASIN", "ACOS", "ATAN", "EXP", "LN", "LOG", "SQRT" });
            _listOfBinaryOperators.AddRange(new[] { "*", "/", "^", "%", "+", "-" });
            _listOfUnaryOperators.Add("!");

            // PI is always predefined. A caller can add or overwrite entries, and they are looked
            // up only in the second pass of ResolveAsString.
            VariableMapper = new Dictionary<string, double>
                                 {
                                     {"PI", Math.PI}
                                 };
        }
        /// <summary>
        /// Gets the variable definition mapper.
        /// </summary>
        /// <value>The variable mapper.</value>
        public Dictionary<string, double> VariableMapper { get; private set; }
        #region property variables
        private int _currentPositionCnt;
        private bool _processVariableExpression;
        private Symbol _lastReadSymbol;
        private SymbolType _lastSymbolType;
        private readonly List<string> _listOfFunctions = new List<string>();
        private readonly List<string> _listOfBinaryOperators = new List<string>();
        private readonly List<string> _listOfUnaryOperators = new List<string>() ;
        private IExpression _expression;
        private IExpression _originalExpression;
        #endregion
        /// <summary>
        /// Resolves the specified exp and returns a double.
        /// </summary>
        /// <param name="exp">The exp.</param>
        /// <returns>System.Double.</returns>
        /// <exception cref="System.Exception">if resolution fails or produces more then one result</exception>
        public double Resolve(IExpression exp)
        {
            _currentPositionCnt = 0;
            _originalExpression = exp;
            // Each call starts like a fresh parse, whatever an earlier call on this instance left:
            // no lookahead, the start-of-input type, and no variable lookup in the first pass.
            _lastSymbolType = SymbolType.expression;
            _lastReadSymbol = null;
            _processVariableExpression = false;
            // The caller's expression is never changed. The clone is cast to Symbol, so any
            // IExpression that is not a Symbol throws an InvalidCastException here.
            _expression = exp.TypedClone();
            // Spaces are removed first so that the '#' end marker sits right after the last real
            // symbol.
            _expression.Expression = _expression.Expression.Replace(" ", "");
            // '#' is the end marker Next turns into an endTag, and the check below needs it to
            // show that the whole input was read. "2+3" becomes "2+3#".
            _expression.Expression = _expression.Expression + '#';
            ISymbol result = Expression();
            // If anything is left before '#', such as an unmatched ')', the input is rejected
            // instead of returning a partial result.
            if (!NextIs("#"))
                throw new Exception("An error occurred while procession the expression [ " + _originalExpression.Expression +
                                    " ] At position " + _currentPositionCnt);
            // A result that still holds a variable can't become a number, so this returns 0 rather
            // than throwing.
            return result.CanEvaluate ? result.Result : 0;
        }
        public string ResolveAsString(IExpression exp, bool resolveExp = false)
        {
            _currentPositionCnt = 0;
            _originalExpression = exp;
            // Each call starts like a fresh parse, whatever an earlier call on this instance left:
            // no lookahead, the start-of-input type, and no variable lookup in the first pass.
            _lastSymbolType = SymbolType.expression;
            _lastReadSymbol = null;
            _processVariableExpression = false;
            _expression = exp.TypedClone();
            _expression.Expression = _expression.Expression.Replace(" ", "");
            _expression.Expression = _expression.Expression + '#';

            ISymbol result = Expression();

            if (!NextIs("#"))
                throw new Exception("An error occurred while procession the expression [ " + _originalExpression.Expression +
                                    " ] At position " + _currentPositionCnt);

            // lets resolve variables to there real units.
            if (resolveExp && result.CanEvaluate == false && VariableMapper.Count > 0)
            {
                // enables  varible resolution.
                _processVariableExpression = true;
                // The scanner state is reset, the same as a fresh call, so the second pass starts
                // clean and a leading '-' counts as a sign.
                _lastSymbolType = SymbolType.expression;
                _currentPositionCnt = 0;
                _lastReadSymbol = null ;
                // The second pass reparses the first pass's symbolic text, such as "(2 * x)", with
                // variables swapped for their values. No '#' is added here, so the pass ends when
                // the text runs out and Next returns null.
                _expression.Expression = result.StrResult.Replace(" ", "");
                result = Expression();
            }

            // formating.
            return result.CanEvaluate ? result.Result.ToString(CultureInfo.InvariantCulture) : result.StrResult;
        }

        /// <summary>
        /// Expressions this instance.
        /// </summary>
        /// <returns>Symbol.</returns>
        private ISymbol Expression()
        {
            // Lowest precedence level. '+' and '-' fold left to right over terms, so "8-3-2" gives
            // 3.
            Symbol val = Term();
            if (val == null)
                return null;

            while (true)
            {
                Symbol val2;
                if (NextIs("+"))
                {
                    val2 = Term();
                    // Once either side is symbolic, the sum turns into text and the result stays
                    // non-evaluable for the rest of the chain.
                    if (val2.CanEvaluate && val.CanEvaluate)
                        val.Result = val.FloatingValue = val.FloatingValue + val2.FloatingValue;
                    else
                    {
                        val.StringValue = "(" + (val.CanEvaluate ? val.FloatingValue.ToString(CultureInfo.InvariantCulture) : val.StringValue) + " + " +
                                          (val2.CanEvaluate ? val2.FloatingValue.ToString(CultureInfo.InvariantCulture) : val2.StringValue) + ")";
                        val.CanEvaluate = false;
                    }

                }
                else if (NextIs("-"))
                {
                    val2 = Term();
                    if (val2.CanEvaluate && val.CanEvaluate)
                        val.Result = val.FloatingValue = val.FloatingValue - val2.FloatingValue;
                    else
                    {
                        val.StringValue = "(" + (val.CanEvaluate ? val.FloatingValue.ToString(CultureInfo.InvariantCulture) : val.StringValue) + " - " +
                                          (val2.CanEvaluate ? val2.FloatingValue.ToString(CultureInfo.InvariantCulture) : val2.StringValue) + ")";
                        val.CanEvaluate = false;
                    }

                }
                else
                    break;
            }
            // final resolution values.
            val.Result = val.FloatingValue;
            // Callers read Result and StrResult, not FloatingValue and StringValue, so both are
            // copied over at the end.
            val.StrResult = val.StringValue;
            return val;
        }
        /// <summary>
        /// Terms this instance.
        /// </summary>
        /// <param name="powerOnly">if set to <c>true</c>, only '^' and '!' are applied, for the right operand of '*', '/', '%' and '^'.</param>
        /// <returns>Symbol.</returns>
        private Symbol Term(bool powerOnly = false)
        {
            // Multiplicative level. The right operand of '*', '/', '%' and '^' is read by
            // Term(true), which applies only '^' and '!', so "2*3^2" gives 18 and "2^3^2" gives 512.
            Symbol val = Factor();
            if (val == null)
                return null;

            while (true)
            {
                Symbol val2;
                if (!powerOnly && NextIs("*"))
                {
                    val2 = Term(true);

                    if (val2.CanEvaluate && val.CanEvaluate)
                        val.Result = val.FloatingValue = val.FloatingValue * val2.FloatingValue;
                    else
                    {
                        val.StringValue = "(" + (val.CanEvaluate ? val.FloatingValue.ToString(CultureInfo.InvariantCulture) : val.StringValue) +
                                          " * " +
                                          (val2.CanEvaluate ? val2.FloatingValue.ToString(CultureInfo.InvariantCulture) : val2.StringValue) + ")";
                        val.CanEvaluate = false;
                    }
                }
                else if (!powerOnly && NextIs("/"))
                {
                    val2 = Term(true);
                    if (val2.CanEvaluate && val.CanEvaluate)
                        val.Result = val.FloatingValue = val.FloatingValue / val2.FloatingValue;
                    else
                    {
                        val.StringValue = "(" + (val.CanEvaluate ? val.FloatingValue.ToString(CultureInfo.InvariantCulture) : val.StringValue) +
                                            " / " + (val2.CanEvaluate ? val2.FloatingValue.ToString(CultureInfo.InvariantCulture) : val2.StringValue) + ")";
                        val.CanEvaluate = false;
                    }
                }
                else if (!powerOnly && NextIs("%"))
                {
                    val2 = Term(true);
                    if (val2.CanEvaluate && val.CanEvaluate)
                        val.Result = val.FloatingValue = val.FloatingValue % val2.FloatingValue;
                    else
                    {
                        val.StringValue = "(" + (val.CanEvaluate ? val.FloatingValue.ToString(CultureInfo.InvariantCulture) : val.StringValue) +
                                            " % " + (val2.CanEvaluate ? val2.FloatingValue.ToString(CultureInfo.InvariantCulture) : val2.StringValue) + ")";
                        val.CanEvaluate = false;
                    }
                }
                else if (NextIs("^"))
                {
                    val2 = Term(true);
                    if (val2.CanEvaluate && val.CanEvaluate)
                        val.Result = val.FloatingValue = Math.Pow(val.FloatingValue, val2.FloatingValue);
                    else
                    {
                        // The base keeps its own parentheses so the text still shows which part is
                        // raised to the power.
                        val.StringValue = "( (" + (val.CanEvaluate ? val.FloatingValue.ToString(CultureInfo.InvariantCulture) : val.StringValue) + ")^ " +
                                            (val2.CanEvaluate ? val2.FloatingValue.ToString(CultureInfo.InvariantCulture) : val2.StringValue) + ")";
                        val.CanEvaluate = false;
                    }
                }
                else if (NextIs("!"))
                {
                    // '!' is postfix and applies to the factor before it, so "2*3!" gives 12.
                    if (val.CanEvaluate)
                        val.Result = val.FloatingValue = Factorial(val.FloatingValue);
                    else
                    {
                        val.CanEvaluate = false;
                        // CanEvaluate is already false in this branch, so the ternary always takes
                        // StringValue.
                        val.StringValue = "(" + (val.CanEvaluate ? val.FloatingValue.ToString(CultureInfo.InvariantCulture) : val.StringValue) + ")! ";
                    }
                }
                else if (_listOfFunctions.Contains(val.StringValue))
                {
                    // evaluate the function 
                    val = FunctionEvaluator(val.StringValue);
                }
                else
                    break;
            }
            return val;
        }
        /// <summary>
        /// Factors this instance.
        /// </summary>
        /// <returns>Symbol.</returns>
        /// <exception cref="System.Exception"></exception>
        private Symbol Factor()
        {

            // Factor reads one operand and then clears the lookahead, so the type of the symbol
            // before it is still there for telling a unary '-' from a binary one.
            Symbol val = Next();
            SymbolType lastSymbolType = this._lastSymbolType;
            this.ClearLastSymbol();

            if (val != null && val.CanEvaluate)
                return val;

            if (val != null && val.SymbolType == SymbolType.function)
                return FunctionEvaluator(val.StringValue);

            if (val != null)
            {
                if (val.StringValue == "(") // this is a bracket resolve it, annd then continue
                {
                    // A '-' right after '(' negates the whole bracketed result only when another
                    // '(' follows it, as in "(-(2+3))"; otherwise it is stepped back and read as a
                    // unary minus, so "(-2+3)" gives 1.
                    bool preIsMinus = PreviewNextifTrueMoveTrackerByOne("-");
                    if (preIsMinus && !PreviewNext("("))
                    {
                        preIsMinus = false;
                        this._currentPositionCnt--;
                    }
                    val = Expression() as Symbol;
                    if (val == null || !NextIs(")"))
                    {
                        throw new Exception("Expression needs to end with a parenthesis [ " + _originalExpression.Expression +
                                            " ] Error at position " + this._currentPositionCnt);
                    }
                    if (preIsMinus)
                    {
                        if (val.CanEvaluate)
                            val.FloatingValue *= -1;
                        else
                            val.StringValue = "-" + val.StringValue;
                    }
                }

                else if ((lastSymbolType == SymbolType.expression || lastSymbolType == SymbolType.operation || lastSymbolType == SymbolType.brackets) &&
                          val.StringValue == "-")
                {
                    // next val or symbol
                    val = Next();
                    if (val == null)
                        throw new Exception("An error occurred while procession the expression [ " + _originalExpression.Expression +
                                            " ] At position " + _currentPositionCnt);
                    // A '-' that follows an operator, a bracket or the start of the input is
                    // unary. It negates a number, a bracketed expression or a function's value
                    // right away, and a variable just gets a "- " prefix.
                    if (val.StringValue == "(")
                    {
                        this.ClearLastSymbol();
                        val = Expression() as Symbol;
                        if (val == null || !NextIs(")"))
                        {
                            throw new Exception("Expression needs to end with a parenthesis [ " + _originalExpression.Expression +
                                                " ] Error at position " + this._currentPositionCnt);
                        }
                    }
                    else if (val.SymbolType == SymbolType.function)
                    {
                        this.ClearLastSymbol();
                        val = FunctionEvaluator(val.StringValue);
                    }
                    if (val.CanEvaluate)
                        val.FloatingValue *= -1;
                    else
                        val.StringValue = "- " + val.StringValue;
                }
                // the value is known at this time.
                // we only change this when we are parsing an expression.
                // e.g s1^2 + s2x^2 + c3y^2 + 2fxy +2gx +2hy +c4.
                if (_processVariableExpression && val.SymbolType == SymbolType.variable)
                {
                    // The sign and padding are trimmed off before the lookup. A "-" left in the
                    // text then flips the looked-up value, so "-x" with x = 4 gives -4.
                    string variable = val.StringValue.Trim(new[] { '-', ' ' });
                    if (VariableMapper.ContainsKey(variable))
                    {
                        val.FloatingValue = VariableMapper[variable];
                        if (val.StringValue.Contains("-")) val.FloatingValue *= -1;
                        val.StringValue = String.Empty;
                        val.CanEvaluate = true;
                    }
                }

            }

            this.ClearLastSymbol();
            return val;
        }
        /// <summary>
        /// Functions the evaluator.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>Symbol.</returns>
        /// <exception cref="System.Exception"></exception>
        public Symbol FunctionEvaluator(string value)
        {
            Symbol val;
            if (NextIs("("))
            {
                // The '(' is pushed back as lookahead so Factor takes the bracket path and reads
                // the whole argument up to ')'.
                this._lastReadSymbol = new Symbol { SymbolType = SymbolType.brackets, StringValue = "(" };
                val = Factor();
            }
            else
            {
                throw new Exception("Function must be imediately followed by parenthesis. Error : [ " +
                                    _originalExpression.Expression + " ] At position " + _currentPositionCnt);
            }
            if (val != null && val.CanEvaluate)
            {
                switch (value.ToLower())
                {
                    case "sin":
                        // Trig arguments are in degrees, so SIN(30) = sin(30 × π/180) = 0.5.
                        val.FloatingValue = Math.Sin(Degree * val.FloatingValue);
                        break;
                    case "cos":
                        val.FloatingValue = Math.Cos(Degree * val.FloatingValue);
                        break;
                    case "tan":
                        val.FloatingValue = Math.Tan(Degree * val.FloatingValue);
                        break;
                    case "asin":
                        // The inverse functions answer in degrees, so ASIN(0.5) = 30.
                        val.FloatingValue = Math.Asin(val.FloatingValue) / Degree;
                        break;
                    case "acos":
                        val.FloatingValue = Math.Acos(val.FloatingValue) / Degree;
                        break;
                    case "atan":
                        val.FloatingValue = Math.Atan(val.FloatingValue) / Degree;
                        break;
                    case "exp":
                        val.FloatingValue = Math.Exp(val.FloatingValue);
                        break;
                    case "ln":
                        // This is the natural log. A zero or negative argument gives -Infinity or
                        // NaN, not an exception.
                        val.FloatingValue = Math.Log(val.FloatingValue, Math.E);
                        break;
                    case "log":
                        val.FloatingValue = Math.Log10(val.FloatingValue);
                        break;
                    case "sqrt":
                        val.FloatingValue = Math.Sqrt(val.FloatingValue);
                        break;
                }

            }
            else if (val != null && (val.CanEvaluate == false))
            {
                // function cannot be evaluated yet.
                val.StringValue = "( " + value + "( " + val.StringValue + " ))";

            }
            return val;
        }
        /// <summary>
        /// Factorials the specified number.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns>System.Double.</returns>
        private static double Factorial(double number)
        {
            // The fraction is dropped before the product is formed, so 3.7! is 3! = 6. A zero or
            // negative value gives 1. Beyond 170! the double overflows to Infinity.
            long val = (long)number;
            double factorial = 1;
            for (long i = val; i > 0; i--)
            {
                factorial *= i;
            }
            return factorial;
        }
        /// <summary>
        /// Clears the last read symbol, remembering its type.
        /// </summary>
        private void ClearLastSymbol()
        {
            if (_lastReadSymbol != null)
                _lastSymbolType = _lastReadSymbol.SymbolType;
            _lastReadSymbol = null;
        }
        /// <summary>
        /// Reads the next symbol of the expression.
        /// </summary>
        /// <returns>Symbol.</returns>
        private Symbol Next()
        {
            // A one-symbol pushback buffer. NextIs puts back a symbol that didn't match, and the
            // next read returns it without moving the cursor.
            if (_lastReadSymbol != null)
            {
                Symbol previous = _lastReadSymbol;
                this._lastReadSymbol = null;
                this._lastSymbolType = previous.SymbolType;
                return previous;
            }

            string expression = _expression.Expression;
            if (expression != null && expression.Length > this._currentPositionCnt)
            {
                int length = expression.Length;
                string str;
                if (this.IsNumber())
                {
                    str = expression[this._currentPositionCnt].ToString();
                    ++this._currentPositionCnt;
                    while (this._currentPositionCnt < length && this.IsNumber())
                        str += expression[this._currentPositionCnt++];
                    // '.' is the decimal point in every culture, so "1.5" reads the same everywhere.
                    this._lastReadSymbol = new Symbol { SymbolType = SymbolType.digit, FloatingValue = double.Parse(str, CultureInfo.InvariantCulture), CanEvaluate = true };
                    return this._lastReadSymbol;
                }
                if (this.IsString())
                {
                    str = expression[this._currentPositionCnt].ToString();
                    ++this._currentPositionCnt;
                    while (this._currentPositionCnt < length && this.IsString())
                        str += expression[this._currentPositionCnt++];
                    // Letters are read until the first non-letter, so "SINx" becomes one variable
                    // name, not a function.
                    if (this._listOfFunctions.Contains(str))
                    {
                        this._lastReadSymbol = new Symbol { SymbolType = SymbolType.function, StringValue = str };
                        return this._lastReadSymbol;
                    }
                    this._lastReadSymbol = new Symbol { SymbolType = SymbolType.variable, StringValue = str, CanEvaluate = false };
                    return this._lastReadSymbol;
                }

                char current = expression[this._currentPositionCnt];
                // This checks one character past the '.', which is the '#' marker after a trailing
                // '.'. In the second pass there is no marker, so a trailing '.' reads past the end
                // of the string.
                if (current == '.' && (expression[this._currentPositionCnt + 1] < '0' || expression[this._currentPositionCnt + 1] > '9'))
                    throw new Exception("Expression can not have a decimal point without an accompanying digits. Expression [ " + _originalExpression.Expression + " ] At position " + this._currentPositionCnt);
                if (current == '(' || current == ')')
                {
                    this._lastReadSymbol = new Symbol { SymbolType = SymbolType.brackets, StringValue = expression[this._currentPositionCnt++].ToString() };
                    return this._lastReadSymbol;
                }
                if (this._listOfBinaryOperators.Contains(current.ToString()))
                {
                    this._lastReadSymbol = new Symbol { SymbolType = SymbolType.operation, StringValue = expression[this._currentPositionCnt++].ToString() };
                    return this._lastReadSymbol;
                }
                if (this._listOfUnaryOperators.Contains(current.ToString()))
                {
                    this._lastReadSymbol = new Symbol { SymbolType = SymbolType.operation, StringValue = expression[this._currentPositionCnt++].ToString() };
                    return this._lastReadSymbol;
                }
                if (current == '#')
                {
                    this._lastReadSymbol = new Symbol { SymbolType = SymbolType.endTag, StringValue = expression[this._currentPositionCnt++].ToString() };
                    return this._lastReadSymbol;
                }
            }
            // Returns null at the end of the text or on an unknown character, such as '$'. Parsing
            // stops there and the caller reports an error.
            return null;
        }
        /// <summary>
        /// Nexts if.
        /// </summary>
        /// <param name="val">The val.</param>
        /// <returns><c>true</c> if val .. end with value else <c>false.</c> .</returns>
        private bool NextIs(string val)
        {
            Symbol symbol = Next();
            if (symbol != null)
            {
                if (symbol.CanEvaluate)
                {
                    // A number matches by its printed value, so NextIs never takes a number as an
                    // operator.
                    if (symbol.FloatingValue.ToString() == val)
                    {
                        ClearLastSymbol();
                        return true;
                    }
                    _lastReadSymbol = symbol;
                }
                else if (symbol.StringValue == val)
                {
                    ClearLastSymbol();
                    return true;
                }
                _lastReadSymbol = symbol;
            }
            return false;
        }
        /// <summary>
        /// Previews the nextif true move tracker by one.
        /// </summary>
        /// <param name="val">The val.</param>
        /// <returns><c>true</c> if val .. end with value else <c>false.</c> .</returns>
        private bool PreviewNextifTrueMoveTrackerByOne(string val)
        {
            if (_expression.Expression != null && _expression.Expression.Length > this._currentPositionCnt)
            {
                // This reads the raw text and ignores any symbol in the lookahead buffer. It only
                // works because Factor empties the buffer before calling it.
                if (this._expression.Expression[this._currentPositionCnt].ToString() == val)
                {
                    this._currentPositionCnt++;
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Previews the next character without moving the tracker.
        /// </summary>
        /// <param name="val">The val.</param>
        /// <returns><c>true</c> if the next character is val; otherwise, <c>false</c>.</returns>
        private bool PreviewNext(string val)
        {
            return _expression.Expression != null && _expression.Expression.Length > this._currentPositionCnt && this._expression.Expression[this._currentPositionCnt].ToString() == val;
        }
        /// <summary>
        /// Determines whether the character at the current position starts or continues a number.
        /// </summary>
        /// <returns><c>true</c> if the current position is part of a number; otherwise, <c>false</c>.</returns>
        private bool IsNumber()
        {
            // A '.' counts as part of a number only when a digit follows it. The lookahead needs
            // at least one character after the cursor, which the '#' marker gives.
            return !(this._expression.Expression[this._currentPositionCnt] < '0' || this._expression.Expression[this._currentPositionCnt] > '9') ||
                   (this._expression.Expression[this._currentPositionCnt] == '.' && this._expression.Expression[this._currentPositionCnt + 1] >= '0' &&
                    this._expression.Expression[this._currentPositionCnt + 1] <= '9');
        }
        /// <summary>
        /// Determines whether this instance is string.
        /// </summary>
        /// <returns><c>true</c> if this instance is string; otherwise, <c>false</c>.</returns>
        private bool IsString()
        {
            // Only ASCII letters are accepted, so names can't hold digits or underscores.
            return !(this._expression.Expression[this._currentPositionCnt] < 'A' || this._expression.Expression[this._currentPositionCnt] > 'Z') || (this._expression.Expression[this._currentPositionCnt] >= 'a' && this._expression.Expression[this._currentPositionCnt] <= 'z');
        }
    }
    /// <summary>
    /// Class VariableDefinition.
    /// </summary>
    public class VariableDefinition
    {
        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public double Value { get; set; }
    }
    /// <summary>
    /// Interface IExpression
    /// </summary>
    public interface IExpression
    {
        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        /// <value>The expression.</value>
        string Expression { get; set; }
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        double Result { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance can evaluate.
        /// </summary>
        /// <value><c>true</c> if this instance can evaluate; otherwise, <c>false</c>.</value>
        bool CanEvaluate { get; set; }
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        string StrResult { get; set; }

    }
    /// <summary>
    /// Interface ISymbol
    /// </summary>
    public interface ISymbol : IExpression
    {
        /// <summary>
        /// Gets or sets the type of the symbol.
        /// </summary>
        /// <value>The type of the symbol.</value>
        SymbolType SymbolType { get; set; }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        double FloatingValue { get; set; }
        /// <summary>
        /// Gets or sets the string value.
        /// </summary>
        /// <value>The string value.</value>
        string StringValue { get; set; }

    }
    /// <summary>
    /// Symbol definition
    /// </summary>
    public enum SymbolType
    {
        expression,
        operation,
        function,
        variable,
        digit,
        brackets,
        endTag
    }
    /// <summary>
    /// Symbol Class , that identifies a symbol.
    /// </summary>
    public class Symbol : ISymbol
    {

        /// <summary>
        /// Gets or sets the expression.
        /// </summary>
        /// <value>The expression.</value>
        public string Expression { get; set; }
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        public double Result { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether this instance can evaluate.
        /// </summary>
        /// <value><c>true</c> if this instance can evaluate; otherwise, <c>false</c>.</value>
        public bool CanEvaluate { get; set; }
        /// <summary>
        /// Gets or sets the result.
        /// </summary>
        /// <value>The result.</value>
        public string StrResult { get; set; }
        /// <summary>
        /// Gets or sets the type of the symbol.
        /// </summary>
        /// <value>The type of the symbol.</value>
        public SymbolType SymbolType { get; set; }
        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        public double FloatingValue { get; set; }
        /// <summary>
        /// Gets or sets the string value.
        /// </summary>
        /// <value>The string value.</value>
        public string StringValue { get; set; }

        /// <summary>
        /// A shallow copy. All fields are strings, doubles, bools or enums, so changes to the clone
        /// never reach the original.
        /// </summary>
        public Symbol TypedClone()
        {
            return this.MemberwiseClone() as Symbol;
        }
    }
    /// <summary>
    /// Class ExtensionLib.
    /// </summary>
    public static class ExtensionLib
    {
        /// <summary>
        /// Typed the clone.
        /// </summary>
        /// <param name="v">The v.</param>
        /// <returns>Symbol.</returns>
        public static Symbol TypedClone(this IExpression v)
        {
            return ((Symbol)v).TypedClone();
        }
    }
}
