/*
 * Turns Result values into minimal-API responses through Match. The success branch builds a 200,
 * 201 or 204 response, optionally passing the value through a mapper into a contract. The failure
 * branch goes to one shared exception mapper, which picks the status from the exception type, so
 * every endpoint reports errors the same way.
 */
using Microsoft.AspNetCore.Http;
using Mivolin.Application.Common.Exceptions;
using Mivolin.Application.Common.Monads;
using Mivolin.AspNetCore.Models;

namespace Mivolin.AspNetCore.Extensions.Api;

public static class ResultExtensions
{
    public static IResult ToOk<TResult>(this Result<TResult> result)
        where TResult : class =>
        result.Match(
            s => Results.Ok(s),
            exceptionToApiResultMapper);

    /// <summary>
    /// The uri goes unchanged into the Location header.
    /// </summary>
    public static IResult ToCreated<TResult>(this Result<TResult> result, string uri)
        where TResult : class =>
        result.Match(s => Results.Created(uri, s), exceptionToApiResultMapper);


    public static IResult ToNoContent(this Result result) =>
        result.Match(_ => Results.NoContent(), exceptionToApiResultMapper);


    /// <summary>
    /// The mapper runs only on the success branch, so it never sees a failed result.
    /// </summary>
    public static IResult ToOk<TResult, TContract>(this Result<TResult> result, Func<TResult, TContract> mapper)
        where TResult : class =>
        result.Match(s => Results.Ok(mapper(s)), exceptionToApiResultMapper);

    public static IResult ToCreated<TResult, TContract>(this Result<TResult> result, Func<TResult, TContract> mapper, string uri)
        where TResult : class =>
        result.Match(s => Results.Created(uri, mapper(s)), exceptionToApiResultMapper);

    
    /// <summary>
    /// Unknown exception types fall to a 500 with a fixed message, so exception details never reach
    /// the response body.
    /// </summary>
    private static Func<Exception, IResult> exceptionToApiResultMapper = ex =>
    {
        return ex switch
        {
            ValidationException validationException => Results.BadRequest(new ErrorModel
            {
                Error = validationException.Failures
                    .SelectMany(f => f.Value)
                    .Aggregate(
                        new System.Text.StringBuilder(validationException.Message).AppendLine(),
                        (sb, next) => sb.AppendLine(next)
                    ).ToString()
            }),
            BadRequestException badRequestException => Results.BadRequest(new ErrorModel
            {
                Error = badRequestException.Message
            }),
            UnauthorizedException => Results.Unauthorized(),
            ForbiddenException => Results.Forbid(),
            NotFoundException notFoundException => Results.NotFound(new ErrorModel
            {
                Error = notFoundException.Message
            }),
            _ => Results.Json(new ErrorModel
            {
                Error = "An unexpected error occurred."
            }, contentType: "application/json", statusCode: StatusCodes.Status500InternalServerError)
        };
    };
}
