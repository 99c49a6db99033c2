/*
 * Declares the symbol categories and two contracts: an expression with text, a numeric and text
 * result and an evaluability flag, and a symbol adding category and values.
 */
namespace ExpressionCalculator
{
    public enum SymbolType
    {
        expression = 0,
        operation = 1,
        function = 2,
        variable = 3,
        digit= 4,
        brackets= 5,
        endTag = 6
    }

    public interface IExpression
    {
        string Expression { get; set; }
        double Result { get; set; }
        bool CanEvaluate { get; set; }
        string StrResult { get; set; }
    }

    /// <summary>
    /// A symbol inherits every IExpression member, so it also carries its own text and result.
    /// </summary>
    public interface ISymbol: IExpression
    {
        SymbolType SymbolType { get; set; }
        double FloatingValue { get; set; }
        string StringValue { get; set; }
    }
}
