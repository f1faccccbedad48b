namespace Mivolin.Application.Common.Exceptions;

/// <summary>Failed validation: <see cref="Failures"/> holds each field's messages.</summary>
public class ValidationException(string message, IReadOnlyDictionary<string, string[]> failures)
    : Exception(message)
{
    public IReadOnlyDictionary<string, string[]> Failures { get; } = failures;
}
