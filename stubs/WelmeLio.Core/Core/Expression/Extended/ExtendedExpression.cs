// Replacement for the framework's expression evaluator (WelmeLio.Core.Expression.Extended), built on NCalc; called members only.
using System;

namespace WelmeLio.Core.Expression.Extended
{
    /// <summary>
    /// Asks the caller for the value of a parameter the expression names.
    /// </summary>
    public delegate void EvaluateParameterHandler(string name, ParameterArgs args);

    /// <summary>
    /// A parameter lookup: set Result and HasResult when the name is known.
    /// </summary>
    public class ParameterArgs : EventArgs
    {
        public object Result { get; set; }
        public bool HasResult { get; set; }
    }

    /// <summary>
    /// An arithmetic, logical and function expression over named parameters, e.g. "[Price] * 2".
    /// </summary>
    public class ExtendedExpression
    {
        private readonly NCalc.Expression _expression;

        public ExtendedExpression(string expressionText)
        {
            _expression = new NCalc.Expression(expressionText ?? string.Empty);
            _expression.EvaluateParameter += (name, args) =>
            {
                ParameterArgs parameterArgs = new ParameterArgs();
                EvaluateParameter?.Invoke(name, parameterArgs);
                if (parameterArgs.HasResult)
                {
                    args.Result = parameterArgs.Result;
                }
            };
        }

        public event EvaluateParameterHandler EvaluateParameter;

        public bool HasErrors()
        {
            return _expression.HasErrors();
        }

        public object Evaluate()
        {
            return _expression.Evaluate();
        }
    }
}
