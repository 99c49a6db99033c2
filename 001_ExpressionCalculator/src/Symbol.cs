namespace ExpressionCalculator
{
    /// <summary>
    /// A Symbol serves both as the input expression and as the parse result. FloatingValue and
    /// StringValue are the working value; Result and StrResult are final only once Expression has
    /// finished.
    /// </summary>
    public class Symbol : ISymbol, IExpression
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
        /// Gets or sets a value indicating whether this instance can calculate the result.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance can evaluate; otherwise, <c>false</c>.
        /// </value>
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
        /// Gets or sets the floating value.
        /// </summary>
        /// <value>The floating value.</value>
        public double FloatingValue { get; set; }

        /// <summary>
        /// Gets or sets the string value.
        /// </summary>
        /// <value>The string value.</value>
        public string StringValue { get; set; }

        /// <summary>
        /// Typed the clone.
        /// </summary>
        /// <returns></returns>
        public Symbol TypedClone()
        {
            // MemberwiseClone makes a shallow copy. Strings are immutable, so changing Expression
            // on the copy leaves the original unchanged.
            return MemberwiseClone() as Symbol;
        }

    }


    public static class ExtensionLib
    {
        /// <summary>
        /// Clones this expression, return Symbol type
        /// </summary>
        /// <param name="v">The v.</param>
        /// <returns></returns>
        public static Symbol TypedClone(this IExpression v)
        {
           return ((Symbol)v).TypedClone();
        }
    }
}
