/*
 * Exception with no message, which the tests expect to turn into a forbid result.
 */
namespace Mivolin.Application.Common.Exceptions;

public class ForbiddenException : Exception;
