/*
 * Exception that carries only a message, which the tests expect back with a 400.
 */
namespace Mivolin.Application.Common.Exceptions;

public class BadRequestException(string message) : Exception(message);
