/*
 * Exception whose message the tests expect back with a 404, used for missing notes.
 */
namespace Mivolin.Application.Common.Exceptions;

public class NotFoundException(string message) : Exception(message);
