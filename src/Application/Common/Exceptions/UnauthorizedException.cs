/*
 * Exception with no message, which the tests expect to answer 401 with no body.
 */
namespace Mivolin.Application.Common.Exceptions;

public class UnauthorizedException : Exception;
