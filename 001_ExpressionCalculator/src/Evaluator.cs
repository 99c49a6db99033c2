/*
 * Parses and evaluates an infix arithmetic expression by recursive descent with one symbol of
 * lookahead. Resolve strips spaces, appends '#' as an end marker and calls Expression, which folds
 * Terms with '+' and '-'. Term folds Factors with '*', '/', '%', '^' and postfix '!', and Factor
 * reads numbers, brackets, signs and function calls. Next tokenises the text, and NextIs consumes
 * a symbol only when it matches, otherwise keeping it in _lastReadSymbol. A name turns the result
 * into bracketed text, which Resolve can reparse with values from VariableMapper; all parse state
 * sits in instance fields that Resolve resets, so calls on one instance must not overlap.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace ExpressionCalculator
{
    public class Evaluator
    {
        #region Fields
        /// <summary>
        /// Index of the next unread character in _expression.Expression. Next advances it, and
        /// Factor steps it back by one to undo a peeked minus.
        /// </summary>
        int _currentPositionCnt;
        /// <summary>
        /// Set only for Resolve's second pass; it makes Factor replace a name found in
        /// VariableMapper by its value.
        /// </summary>
        bool _processVariableExpression;

        /// <summary>
        /// One-symbol pushback buffer holding a symbol Next has returned but nobody has consumed
        /// yet. Next hands it out again before reading more text.
        /// </summary>
        Symbol _lastReadSymbol;

        /// <summary>
        /// Type of the last consumed symbol. Factor reads it to decide whether '-' is a sign: after
        /// the start, an operator or a bracket it is, so 3*-2 gives -6.
        /// </summary>
        SymbolType _lastSymbolType;

        /// <summary>
        /// Working copy whose text is parsed and rewritten; the caller's object keeps its own
        /// Expression string.
        /// </summary>
        IExpression _expression;
        /// <summary>
        /// Caller's expression, used only to quote the input text in error messages.
        /// </summary>
        IExpression _originalExpression;

        #endregion

        #region Properties
        /// <summary>
        /// gets the variables from the expression
        /// </summary>
        /// <value>The variable mapper.</value>
        public Dictionary<string, double> VariableMapper { get; private set; }

        /// <summary>
        /// Gets the list of functions.
        /// </summary>
        /// <value>The list functions.</value>
        readonly List<string> _listOfFunctions = new List<string>();

        /// <summary>
        /// Gets the list binary operators.
        /// </summary>
        /// <value>The list of binary operators.</value>
        readonly List<string> _listOfBinaryOperators = new List<string>();

        /// <summary>
        /// Gets the list of unary operators.
        /// </summary>
        /// <value>The list of unary operators.</value>
        readonly List<string> _listOfUnaryOperators = new List<string>();
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public Evaluator()
        {
            // Names are recognised only in this uppercase form, because Next looks them up
            // case-sensitively; "sin" is read as a variable name.
            _listOfFunctions.AddRange(new[]
                                      {
                                          "COS",
                                          "SIN",
                                          "TAN",
                                          "EXP",
                                          "LN",
                                          "LOG"
                                      });
            _listOfBinaryOperators.AddRange(new[]
                                            {
                                                "*",
                                                "/",
                                                "^",
                                                "%",
                                                "+",
                                                "-"
                                            });

            // '!' is the only postfix operator; Term applies it as a factorial.
            _listOfUnaryOperators.Add("!");

            // Seeded with PI. Lookups use the default case-sensitive comparer, so "pi" is not
            // found. Entries are read only when Resolve runs with resolveExp true.
            VariableMapper = new Dictionary<string, double> { { "PI", Math.PI } };
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Resolves the specified expression.
        /// </summary>
        /// <param name="exp">The expression.</param>
        /// <param name="resolveExp">if set to <c>true</c> [resolve exp].</param>
        public IExpression Resolve(IExpression exp, bool resolveExp = false)
        {
            _currentPositionCnt = 0;
            _originalExpression = exp;
            // Each call starts like a fresh parse, whatever an earlier call on this instance left:
            // no lookahead, the start-of-input type, and no variable lookup in the first pass.
            _lastSymbolType = SymbolType.expression;
            _lastReadSymbol = null;
            _processVariableExpression = false;

            // TypedClone casts to Symbol, so exp must be a Symbol instance. The copy's text is
            // changed below, and exp keeps its own.
            _expression = exp.TypedClone();

            //Remove all the spaces
            _expression.Expression = _expression.Expression.Replace(" ", "");

            //append the end tag
            _expression.Expression += "#";

            // An empty input becomes "#". Its only symbol is taken as the operand, so the end
            // check below finds nothing left and throws.
            var returnSymbol = Expression();

            // The whole input must be consumed up to the marker. For "2x" the parse stops after 2,
            // the pending x is not '#', and this throws.
            if (!NextIs("#"))
            {
                ThrowGeneralException();
            }

            // Second pass: the text built from unevaluated operands is parsed again with name
            // lookup switched on. For "x+2" with x = 3, the first pass yields "(x + 2)", which
            // reparses as 5.
            if (resolveExp && !returnSymbol.CanEvaluate)
            {
                // The map starts with PI, so this fails only when a caller has emptied the public
                // dictionary.
                if (VariableMapper.Count > 0)
                {
                    _processVariableExpression = true;
                    _lastSymbolType = SymbolType.expression;
                    _currentPositionCnt = 0;
                    _lastReadSymbol = null;

                    // No '#' is appended on this pass. Next returns null at the end of the text,
                    // which ends every loop, and no end check follows.
                    _expression.Expression = returnSymbol.StrResult.Replace(" ", "");

                    returnSymbol = Expression();
                }


            }

            return returnSymbol;
        }

        /// <summary>
        /// Resolves as string.
        /// </summary>
        /// <param name="exp">The expression.</param>
        /// <param name="resolveExp">if set to <c>true</c> [resolve exp].</param>
        /// <returns></returns>
        public string ResolveAsString(IExpression exp, bool resolveExp = false)
        {
            var returnSymbol = Resolve(exp, resolveExp);

            // Numbers are printed in invariant culture, e.g. "0.5" whatever the system decimal
            // separator; otherwise the built text is returned.
            return returnSymbol.CanEvaluate ? returnSymbol.Result.ToString(CultureInfo.InvariantCulture) : returnSymbol.StrResult;
        }
        #endregion

        #region Grammar Driven Private Methods
        /// <summary>
        /// Expression -> Term '+' Term
        ///            -> Term '-' Term
        /// </summary>
        private ISymbol Expression()
        {
            // The left operand doubles as the accumulator: each '+' or '-' folds the next Term
            // into it in place, so 1-2-3 groups as (1-2)-3 = -4.
            var lSymbol = Term();

            if (lSymbol == null)
            {
                return null;
            }

            while (true)
            {
                if (NextIs("+"))
                {
                    var rSymbol = Term();

                    // Rejects an operator taken as an operand. In "2+*3", Factor returns the '*'
                    // symbol and this throws.
                    if (!ValidateBothFields(lSymbol, rSymbol))
                    {
                        ThrowGeneralException();
                    }

                    if (rSymbol.CanEvaluate && lSymbol.CanEvaluate)
                    {
                        lSymbol.Result = lSymbol.FloatingValue = lSymbol.FloatingValue + rSymbol.FloatingValue;
                    }
                    else
                    {
                        // When either side cannot be evaluated, the sum is kept as bracketed text
                        // with numbers in invariant culture, so x+2 becomes "(x + 2)". Once
                        // CanEvaluate is false it stays false for the rest of the chain.
                        lSymbol.StringValue = "(" + (lSymbol.CanEvaluate ? lSymbol.FloatingValue.ToString(CultureInfo.InvariantCulture) : lSymbol.StringValue) + " + " +
                            (rSymbol.CanEvaluate ? rSymbol.FloatingValue.ToString(CultureInfo.InvariantCulture) : rSymbol.StringValue) + ")";

                        lSymbol.CanEvaluate = false;
                    }
                }
                else if (NextIs("-"))
                {
                    var rSymbol = Term();

                    if (!ValidateBothFields(lSymbol, rSymbol))
                    {
                        ThrowGeneralException();
                    }

                    if (rSymbol.CanEvaluate && lSymbol.CanEvaluate)
                    {
                        lSymbol.Result = lSymbol.FloatingValue = lSymbol.FloatingValue - rSymbol.FloatingValue;
                    }
                    else
                    {
                        lSymbol.StringValue = "(" + (lSymbol.CanEvaluate ? lSymbol.FloatingValue.ToString(CultureInfo.InvariantCulture) : lSymbol.StringValue) + " - " +
                            (rSymbol.CanEvaluate ? rSymbol.FloatingValue.ToString(CultureInfo.InvariantCulture) : rSymbol.StringValue) + ")";

                        lSymbol.CanEvaluate = false;
                    }
                }
                else
                {
                    break;
                }
            }

            // Callers read Result and StrResult. They are synced here because the steps above, and
            // Factor's negation, update only FloatingValue and StringValue.
            lSymbol.Result = lSymbol.FloatingValue;
            lSymbol.StrResult = lSymbol.StringValue;

            return lSymbol;
        }

        /// <summary>
        /// Term -> Factor '*' Term
        ///      -> Factor '!' Term
        /// </summary>
        /// <param name="powerOnly">if set to <c>true</c>, only '^' and '!' are applied, for the right operand of '*', '/', '%' and '^'.</param>
        private Symbol Term(bool powerOnly = false)
        {
            // '*', '/' and '%' apply left to right. Their right operand is read by Term(true), which
            // applies only '^' and '!', so these bind tighter: 2*3^2 gives 18, 2*3! gives 12, and
            // 2^3^2 gives 2^9 = 512.
            var lSymbol = Factor();

            // Factor returns null only when Next does: at the end of the text or at a character it
            // does not recognise.
            if (lSymbol == null)
            {
                return null;
            }

            while (true)
            {
                if (!powerOnly && NextIs("*"))
                {
                    var rSymbol = Term(true);

                    if (!ValidateBothFields(lSymbol, rSymbol))
                    {
                        ThrowGeneralException();
                    }

                    if (rSymbol.CanEvaluate && lSymbol.CanEvaluate)
                    {
                        lSymbol.Result = lSymbol.FloatingValue = lSymbol.FloatingValue * rSymbol.FloatingValue;
                    }
                    else
                    {
                        lSymbol.StringValue = "(" + (lSymbol.CanEvaluate ? lSymbol.FloatingValue.ToString(CultureInfo.InvariantCulture) : lSymbol.StringValue) + " * "
                            + (rSymbol.CanEvaluate ? rSymbol.FloatingValue.ToString(CultureInfo.InvariantCulture) : rSymbol.StringValue) + ")";

                        lSymbol.CanEvaluate = false;
                    }
                }
                else if (!powerOnly && NextIs("/"))
                {
                    // The chain folds left: 8/4/2 gives (8/4)/2 = 1. Division uses double
                    // arithmetic, so 1/0 gives infinity without an exception.
                    var rSymbol = Term(true);

                    if (!ValidateBothFields(lSymbol, rSymbol))
                    {
                        ThrowGeneralException();
                    }

                    if (rSymbol.CanEvaluate && lSymbol.CanEvaluate)
                    {
                        lSymbol.Result = lSymbol.FloatingValue = lSymbol.FloatingValue / rSymbol.FloatingValue;
                    }
                    else
                    {
                        lSymbol.StringValue = "(" + (lSymbol.CanEvaluate ? lSymbol.FloatingValue.ToString(CultureInfo.InvariantCulture) : lSymbol.StringValue) + " / "
                            + (rSymbol.CanEvaluate ? rSymbol.FloatingValue.ToString(CultureInfo.InvariantCulture) : rSymbol.StringValue) + ")";

                        lSymbol.CanEvaluate = false;
                    }

                }
                else if (!powerOnly && NextIs("%"))
                {
                    var rSymbol = Term(true);

                    if (!ValidateBothFields(lSymbol, rSymbol))
                    {
                        ThrowGeneralException();
                    }

                    if (rSymbol.CanEvaluate && lSymbol.CanEvaluate)
                    {
                        // This is the C# floating remainder, which takes the sign of the left
                        // operand: -7%3 gives -1.
                        lSymbol.Result = lSymbol.FloatingValue = lSymbol.FloatingValue % rSymbol.FloatingValue;
                    }
                    else
                    {
                        lSymbol.StringValue = "(" + (lSymbol.CanEvaluate ? lSymbol.FloatingValue.ToString(CultureInfo.InvariantCulture) : lSymbol.StringValue) + " % "
                            + (rSymbol.CanEvaluate ? rSymbol.FloatingValue.ToString(CultureInfo.InvariantCulture) : rSymbol.StringValue) + ")";

                        lSymbol.CanEvaluate = false;
                    }
                }
                else if (NextIs("^"))
                {
                    // Factor has already applied a leading sign, so the sign binds tighter than
                    // '^': -2^2 gives Math.Pow(-2, 2) = 4.
                    var rSymbol = Term(true);

                    if (!ValidateBothFields(lSymbol, rSymbol))
                    {
                        ThrowGeneralException();
                    }

                    if (rSymbol.CanEvaluate && lSymbol.CanEvaluate)
                    {
                        lSymbol.Result = lSymbol.FloatingValue = Math.Pow(lSymbol.FloatingValue, rSymbol.FloatingValue);
                    }
                    else
                    {
                        lSymbol.StringValue = "( (" + (lSymbol.CanEvaluate ? lSymbol.FloatingValue.ToString(CultureInfo.InvariantCulture) : lSymbol.StringValue) + ")^ "
                            + (rSymbol.CanEvaluate ? rSymbol.FloatingValue.ToString(CultureInfo.InvariantCulture) : rSymbol.StringValue) + ")";

                        lSymbol.CanEvaluate = false;
                    }
                }
                else if (NextIs("!"))
                {
                    // The factorial applies to the operand read so far and is not blocked by
                    // powerOnly. For a number, Factorial truncates first, so 3.7! gives 6.
                    if (lSymbol.CanEvaluate)
                    {
                        lSymbol.Result = lSymbol.FloatingValue = Factorial(lSymbol.FloatingValue);
                    }
                    else
                    {
                        // An operator left as operand throws. Any other unevaluated operand
                        // becomes text such as "(x)! "; CanEvaluate is cleared first, so the text
                        // always uses StringValue.
                        if (lSymbol.SymbolType == SymbolType.operation)
                        {
                            ThrowGeneralException();
                        }

                        lSymbol.CanEvaluate = false;
                        lSymbol.StringValue = "(" + (lSymbol.CanEvaluate ? lSymbol.FloatingValue.ToString(CultureInfo.InvariantCulture) : lSymbol.StringValue) + ")! ";
                    }


                }
                else if (_listOfFunctions.Contains(lSymbol.StringValue))
                {
                    // The operand's text is a function name, so the name is applied to the
                    // bracketed argument that follows, and that result replaces the operand.
                    lSymbol = FunctionEvaluator(lSymbol.StringValue);
                }
                else
                {
                    break;
                }

            }

            return lSymbol;

        }

        /// <summary>
        /// Factor -> floating number 
        ///        -> '(' Expression ')' 	
        /// </summary>
        private Symbol Factor()
        {
            // Built up front; the current position is appended when it is thrown.
            string exceptionMessage = "Expression needs to end with a parenthesis [ " + _originalExpression.Expression + " ] Error at position ";

            Symbol returnSymbol = Next();

            //store off the last type
            var lastSymbolType = _lastSymbolType;

            // lastSymbolType keeps the type as it stood before this commit. ClearLastSymbol then
            // records the symbol just read, so nested calls see it as the preceding symbol.
            ClearLastSymbol();

            // A number is returned as it is. A sign in front of it arrives as a separate '-'
            // symbol and is handled below.
            if (returnSymbol != null && returnSymbol.CanEvaluate)
            {
                return returnSymbol;
            }

            if (returnSymbol != null && returnSymbol.SymbolType == SymbolType.function)
            {
                return FunctionEvaluator(returnSymbol.StringValue);
            }

            if (returnSymbol != null)
            {
                if (returnSymbol.StringValue == "(")
                {
                    //determine if the next value needs to be negated

                    var preIsMinus = PreviewNextifTrueMoveTrackerByOne("-");

                    // Peeking at the raw text is sound here because the buffer was just emptied. A
                    // '-' is kept only when another '(' follows, as in "(-(2+3))", which gives -5;
                    // otherwise the position steps back and Expression parses the minus.
                    if (!PreviewNext("("))
                    {
                        if (preIsMinus)
                        {
                            preIsMinus = false;
                            _currentPositionCnt--;
                        }
                    }

                    returnSymbol = Expression() as Symbol;

                    if (returnSymbol == null || !NextIs(")"))
                    {
                        throw new Exception(exceptionMessage + _currentPositionCnt);
                    }

                    // Only FloatingValue is negated; Expression copies it into Result when it
                    // returns.
                    if (preIsMinus)
                    {
                        if (returnSymbol.CanEvaluate)
                            returnSymbol.FloatingValue *= -1;
                        else
                            returnSymbol.StringValue = "-" + returnSymbol.StringValue;
                    }
                }

                else if (lastSymbolType == SymbolType.expression || lastSymbolType == SymbolType.operation || lastSymbolType == SymbolType.brackets)
                {
                    // Reached when the symbol before this one was the start, an operator or a
                    // bracket, so '-' is a sign here: "2--3" gives 2 - (-3) = 5.
                    if (returnSymbol.StringValue == "-")
                    {
                        returnSymbol = Next();

                        if (returnSymbol == null)
                        {
                            ThrowGeneralException();
                        }

                        if (returnSymbol.StringValue == "(")
                        {
                            // Empties the buffer holding '('; otherwise Expression's first Next
                            // would hand it back. It also records a bracket as the last type, so a
                            // sign just inside is read as one.
                            ClearLastSymbol();

                            returnSymbol = Expression() as Symbol;

                            if (returnSymbol == null || !NextIs(")"))
                            {
                                throw new Exception(exceptionMessage + _currentPositionCnt);
                            }
                        }
                        else if (returnSymbol.SymbolType == SymbolType.function)
                        {
                            // Empties the buffer holding the function name before
                            // FunctionEvaluator reads the '('.
                            ClearLastSymbol();

                            returnSymbol = FunctionEvaluator(returnSymbol.StringValue);
                        }

                        // Negates the number, or prefixes "- " to the text. For a name, that
                        // prefix is what the second-pass lookup below detects.
                        if (returnSymbol.CanEvaluate)
                        {
                            returnSymbol.FloatingValue *= -1;
                        }
                        else
                        {
                            returnSymbol.StringValue = "- " + returnSymbol.StringValue;
                        }
                    }
                }


                // Second pass only. The text may carry the "- " prefix from above, so it is
                // trimmed for lookup and the value negated: "- x" with x = 3 gives -3. A name
                // missing from the map stays as text.
                if (_processVariableExpression && returnSymbol.SymbolType == SymbolType.variable)
                {
                    var value = returnSymbol.StringValue.Trim(new char[] { '-', ' ' });
                    
                    if (VariableMapper.ContainsKey(value))
                    {
                        returnSymbol.FloatingValue = VariableMapper[value];

                        if (returnSymbol.StringValue.Contains("-"))
                        {
                            returnSymbol.FloatingValue *= -1;
                        }

                        returnSymbol.StringValue = string.Empty;
                        returnSymbol.CanEvaluate = true;
                    }

                }
            }

            // Commits a symbol still buffered, such as a number read after a sign. Without this,
            // Next would return that number a second time.
            ClearLastSymbol();

            return returnSymbol;
        }


        /// <summary>
        /// Functions the evaluator.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns></returns>
        public Symbol FunctionEvaluator(string value)
        {
            Symbol returnSymbol;

            // The name must be followed at once by '('. Spaces are removed, so "SIN 30" becomes
            // "SIN30" and throws here.
            if (NextIs("("))
            {
                // The consumed '(' is pushed back so that Factor takes its bracket branch, which
                // parses the argument and its closing ')'.
                _lastReadSymbol = new Symbol
                {
                    SymbolType = SymbolType.brackets,
                    StringValue = "("

                };

                returnSymbol = Factor();
            }
            else
            {
                throw new Exception("Function must be imediately followed by parenthesis. Error : [ " + _originalExpression.Expression + " ] At position " + _currentPositionCnt);
            }

            if (returnSymbol != null && returnSymbol.CanEvaluate)
            {
                // Trigonometric functions take degrees: SIN(30) gives about 0.5 and COS(180) gives
                // -1. LN uses base e and LOG base 10, so LOG(1000) gives 3.
                switch (value.ToLower())
                {
                    case "sin":
                        returnSymbol.FloatingValue = Math.Sin((Math.PI / 180) * returnSymbol.FloatingValue);

                        break;
                    case "cos":
                        returnSymbol.FloatingValue = Math.Cos((Math.PI / 180) * returnSymbol.FloatingValue);
                        break;
                    case "tan":
                        returnSymbol.FloatingValue = Math.Tan((Math.PI / 180) * returnSymbol.FloatingValue);
                        break;
                    case "exp":
                        returnSymbol.FloatingValue = Math.Exp(returnSymbol.FloatingValue);
                        break;
                    case "ln":
                        returnSymbol.FloatingValue = Math.Log(returnSymbol.FloatingValue, Math.E);
                        break;
                    case "log":
                        returnSymbol.FloatingValue = Math.Log10(returnSymbol.FloatingValue);
                        break;
                }

            }

            // An unevaluated argument keeps the call as text, e.g. "( SIN( x ))", which the second
            // pass reparses as SIN applied to x.
            if (returnSymbol != null && !returnSymbol.CanEvaluate)
            {
                returnSymbol.StringValue = "( " + value + "( " + returnSymbol.StringValue + " ))";
            }


            return returnSymbol;
        }

        /// <summary>
        /// Factorials the specified number.
        /// </summary>
        /// <param name="number">The number.</param>
        /// <returns></returns>
        static double Factorial(double number)
        {
            // Truncates toward zero, then multiplies down to 1: 5 gives 120 and 3.7 gives 6. Zero
            // and negative inputs skip the loop and give 1; large inputs overflow the double to
            // infinity.
            var intNumber = (long)number;

            double result = 1;

            for (var i = intNumber; i > 0; i--)
            {
                result *= i;
            }

            return result;
        }
        #endregion

        #region  Private Methods

        /// <summary>
        /// Consumes the buffered symbol by recording its type as _lastSymbolType, the type Factor
        /// checks to tell a sign from a subtraction. With an empty buffer, the recorded type stays
        /// as it was.
        /// </summary>
        void ClearLastSymbol()
        {
            if (_lastReadSymbol != null)
            {
                _lastSymbolType = _lastReadSymbol.SymbolType;
            }

            _lastReadSymbol = null;
        }

        /// <summary>
        /// Returns the buffered symbol first; otherwise reads one symbol at the current position
        /// and leaves it in the buffer too. The caller must consume it with ClearLastSymbol or a
        /// matching NextIs. End of text or an unrecognised character gives null without moving the
        /// position.
        /// </summary>
        Symbol Next()
        {

            if (_lastReadSymbol != null)
            {
                var leftover = _lastReadSymbol;
                _lastReadSymbol = null;

                // A symbol handed back counts as consumed, so its type is recorded now.
                _lastSymbolType = leftover.SymbolType;

                return leftover;
            }

            if (_expression.Expression != null && _expression.Expression.Length > _currentPositionCnt)
            {
                var length = _expression.Expression.Length;


                if (IsNumber())
                {
                    //starter number
                    var value = _expression.Expression[_currentPositionCnt].ToString();
                    _currentPositionCnt++;
                    // Digits and dots are joined greedily, and double.Parse then reads '.' as the
                    // decimal point in every culture. A run such as "1.2.3" reaches Parse as a whole.
                    while (_currentPositionCnt < length && IsNumber())
                    {
                        value += _expression.Expression[_currentPositionCnt++];
                    }

                    _lastReadSymbol = new Symbol
                    {
                        SymbolType = SymbolType.digit,
                        FloatingValue = double.Parse(value, CultureInfo.InvariantCulture),
                        CanEvaluate = true
                    };

                    return _lastReadSymbol;
                }

                // A letter run stops at any non-letter, and the whole run is compared with the
                // function list, so SINX is read as one name.
                if (IsString())
                {
                    //starter letter
                    var value = _expression.Expression[_currentPositionCnt].ToString();
                    _currentPositionCnt++;
                    while (_currentPositionCnt < length && IsString())
                    {
                        value += _expression.Expression[_currentPositionCnt++];
                    }

                    if (_listOfFunctions.Contains(value))
                    {
                        _lastReadSymbol = new Symbol
                        {
                            SymbolType = SymbolType.function,
                            StringValue = value

                        };

                        return _lastReadSymbol;
                    }

                    _lastReadSymbol = new Symbol
                    {
                        SymbolType = SymbolType.variable,
                        StringValue = value,
                        CanEvaluate = false
                    };

                    return _lastReadSymbol;
                }

                // A dot with no digit after it, as in "3.+1", throws. In the first pass, the '#'
                // marker ensures a character follows the dot.
                if (_expression.Expression[_currentPositionCnt] == '.' &&
                    (_expression.Expression[_currentPositionCnt + 1] < '0' ||
                    _expression.Expression[_currentPositionCnt + 1] > '9'))
                {
                    throw new Exception("Expression can not have a decimal point without an accompanying digits. Expression [ " + _originalExpression.Expression + " ] At position " + _currentPositionCnt);
                }

                if (_expression.Expression[_currentPositionCnt] == '(' ||
                    _expression.Expression[_currentPositionCnt] == ')')
                {
                    _lastReadSymbol = new Symbol
                    {
                        SymbolType = SymbolType.brackets,
                        StringValue = _expression.Expression[_currentPositionCnt++].ToString()
                    };

                    return _lastReadSymbol;
                }

                if (_listOfBinaryOperators.Contains(_expression.Expression[_currentPositionCnt].ToString()))
                {
                    _lastReadSymbol = new Symbol
                    {
                        SymbolType = SymbolType.operation,
                        StringValue = _expression.Expression[_currentPositionCnt++].ToString()
                    };

                    return _lastReadSymbol;
                }

                // '!' gets the same operation type as the binary operators, so ValidateBothFields
                // rejects it as an operand as well.
                if (_listOfUnaryOperators.Contains(_expression.Expression[_currentPositionCnt].ToString()))
                {
                    _lastReadSymbol = new Symbol
                    {
                        SymbolType = SymbolType.operation,
                        StringValue = _expression.Expression[_currentPositionCnt++].ToString()
                    };

                    return _lastReadSymbol;
                }

                // The end marker appended by Resolve; Resolve's NextIs("#") consumes it after the
                // whole expression.
                if (_expression.Expression[_currentPositionCnt] == '#')
                {
                    _lastReadSymbol = new Symbol
                    {
                        SymbolType = SymbolType.endTag,
                        StringValue = _expression.Expression[_currentPositionCnt++].ToString()
                    };

                    return _lastReadSymbol;
                }
            }

            return null;
        }

        /// <summary>
        /// Consumes the next symbol only if it matches val; otherwise the symbol goes back into the
        /// buffer for the next test. Numbers are compared by their text, which never equals the
        /// operator and bracket tokens passed by the calls shown.
        /// </summary>
        bool NextIs(string val)
        {
            var symbol = Next();

            if (symbol != null)
            {
                if (symbol.CanEvaluate)
                {
                    if (symbol.FloatingValue.ToString() == val)
                    {
                        ClearLastSymbol();

                        return true;
                    }

                    _lastReadSymbol = symbol;
                }
                else
                {
                    if (symbol.StringValue == val)
                    {
                        ClearLastSymbol();

                        return true;
                    }

                    _lastReadSymbol = symbol;
                }
            }

            // A null from Next, at the end of the text, counts as no match.
            return false;
        }


        /// <summary>
        /// Previews for.
        /// </summary>
        bool PreviewNextifTrueMoveTrackerByOne(string val)
        {
            // Tests the raw character, bypassing the buffer, and steps past it when it equals val.
            if (_expression.Expression != null && _expression.Expression.Length > _currentPositionCnt && _expression.Expression[_currentPositionCnt].ToString() == val)
            {
                _currentPositionCnt++;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Previews for.
        /// </summary>
        /// <param name="val">The val.</param>
        /// <returns></returns>
        bool PreviewNext(string val)
        {
            return _expression.Expression != null && _expression.Expression.Length > _currentPositionCnt && _expression.Expression[_currentPositionCnt].ToString() == val;
        }

        /// <summary>
        /// Validates both fields.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns></returns>
        static bool ValidateBothFields(Symbol x, Symbol y)
        {
            // Only operator symbols are rejected; brackets, numbers and names pass.
            return x.SymbolType != SymbolType.operation && y.SymbolType != SymbolType.operation;
        }


        void ThrowGeneralException()
        {
            throw new Exception("An error occurred while procession the expression [ " + _originalExpression.Expression + " ] At position " + _currentPositionCnt);
        }

        /// <summary>
        /// A dot counts as part of a number only when a digit follows, so ".5" starts a number
        /// while a lone dot is left for the check in Next.
        /// </summary>
        bool IsNumber()
        {
            return (_expression.Expression[_currentPositionCnt] >= '0' && _expression.Expression[_currentPositionCnt] <= '9')
                    || (_expression.Expression[_currentPositionCnt] == '.' && (_expression.Expression[_currentPositionCnt + 1] >= '0' && _expression.Expression[_currentPositionCnt + 1] <= '9'));
        }

        /// <summary>
        /// ASCII letters only. A digit ends a name, so "x2" reads as x followed by 2.
        /// </summary>
        bool IsString()
        {
            return ((_expression.Expression[_currentPositionCnt] >= 'A' && _expression.Expression[_currentPositionCnt] <= 'Z')
                || ((_expression.Expression[_currentPositionCnt] >= 'a' && _expression.Expression[_currentPositionCnt] <= 'z')));
        }
        #endregion
    }
}
