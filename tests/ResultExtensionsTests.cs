/*
 * Checks how the Result extension methods turn outcomes into HTTP results. Success maps to 200,
 * 201 or 204, and each failure's exception type decides its status, whichever method is called.
 * Most cases go through Read, which reduces a result to its status code and body. Read unwraps
 * ErrorModel bodies to their Error text so that failures compare as plain strings.
 */
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.HttpResults;
using Mivolin.Application.Common.Exceptions;
using Mivolin.Application.Common.Monads;
using Mivolin.AspNetCore.Extensions.Api;
using Mivolin.AspNetCore.Models;
using Xunit;

namespace Mivolin.AspNetCore.Tests;

public class ResultExtensionsTests
{
    private static readonly Result<string> Success = new("note");

    /// <summary>
    /// A result without a status or a value gives null in that slot; for example, 204 reads as
    /// (204, null).
    /// </summary>
    private static (int?, object?) Read(IResult result) =>
        ((result as IStatusCodeHttpResult)?.StatusCode,
            (result as IValueHttpResult)?.Value switch { ErrorModel model => model.Error, var value => value });

    [Fact]
    public void ToOk_answers_200_with_the_value_or_the_mapped_value()
    {
        Assert.Equal((200, "note"), Read(Success.ToOk()));
        Assert.Equal((200, 4), Read(Success.ToOk(s => s.Length)));
    }

    [Fact]
    public void ToCreated_answers_201_at_the_uri_with_the_value_or_the_mapped_value()
    {
        // Created is checked by type so that its Location can be read alongside status and value.
        var created = Assert.IsType<Created<string>>(Success.ToCreated("/notes/1"));
        Assert.Equal((201, "/notes/1", "note"), (created.StatusCode, created.Location, created.Value));
        Assert.Equal((201, 4), Read(Success.ToCreated(s => s.Length, "/notes/1")));
    }

    [Fact]
    public void ToNoContent_answers_204()
    {
        Assert.Equal((204, null), Read(new Result().ToNoContent()));
    }

    [Fact]
    public void Validation_failure_answers_400_with_the_message_and_each_failure_on_its_own_line()
    {
        var failures = new Dictionary<string, string[]> { ["Text"] = ["Too short.", "No digits."], ["Id"] = ["Missing."] };
        // The message and every failure message follow each other in dictionary order, each ending
        // with a newline, which is why the trailing empty string is there. Field names never
        // appear.
        var error = string.Join(Environment.NewLine, "Invalid.", "Too short.", "No digits.", "Missing.", "");

        Assert.Equal((400, error), Read(new Result(new ValidationException("Invalid.", failures)).ToNoContent()));
    }

    [Fact]
    public void Each_other_failure_answers_its_status_through_any_method()
    {
        Assert.Equal((400, "Bad input."), Read(new Result<string>(new BadRequestException("Bad input.")).ToOk()));
        Assert.Equal((401, null), Read(new Result<string>(new UnauthorizedException()).ToOk(s => s.Length)));
        Assert.IsType<ForbidHttpResult>(new Result<string>(new ForbiddenException()).ToCreated("/notes/1"));
        Assert.Equal((404, "No note 7."), Read(new Result<string>(new NotFoundException("No note 7.")).ToCreated(s => s.Length, "/")));
        // An exception outside the known types gets a fixed generic message, so its own text stays
        // out of the body.
        var unexpected = Read(new Result(new InvalidOperationException("Secret.")).ToNoContent());
        Assert.Equal((500, "An unexpected error occurred."), unexpected);
    }
}
