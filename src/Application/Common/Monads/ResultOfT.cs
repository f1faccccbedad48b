namespace Mivolin.Application.Common.Monads;

/// <summary>A value, or the exception that stopped the operation.</summary>
public class Result<T>
{
    private readonly T? value;
    private readonly Exception? exception;

    public Result(T value) => this.value = value;

    public Result(Exception exception) => this.exception = exception;

    public TOut Match<TOut>(Func<T, TOut> success, Func<Exception, TOut> failure) =>
        exception is null ? success(value!) : failure(exception);
}
