namespace Mivolin.Application.Common.Monads;

/// <summary>Success with no value, or the exception that stopped the operation.</summary>
public class Result(Exception? exception = null)
{
    public TOut Match<TOut>(Func<ValueTuple, TOut> success, Func<Exception, TOut> failure) =>
        exception is null ? success(default) : failure(exception);
}
