/*
 * Runs the private API key filter directly against a hand-built action context. Each case puts the
 * configured key into in-memory configuration served by the request services and sets the
 * X-Api-Key header. It then inspects the filter's result and the user left on the HttpContext.
 */
using System.Security.Claims;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Mivolin.AspNetCore.Attributes;
using Xunit;

namespace Mivolin.AspNetCore.Tests;

public class PrivateApiAuthorizationAttributeTests
{
    /// <summary>
    /// The context has no filters, arguments or controller, so only the configured key and the
    /// header values can sway the filter.
    /// </summary>
    private static ActionExecutingContext Run(string apiKey, string[] header)
    {
        var configuration = new ConfigurationBuilder().AddInMemoryCollection([new("ApiKey", apiKey)]).Build();
        var http = new DefaultHttpContext
        {
            RequestServices = new ServiceCollection().AddSingleton<IConfiguration>(configuration).BuildServiceProvider()
        };
        http.Request.Headers["X-Api-Key"] = header;

        var context = new ActionExecutingContext(new(http, new(), new()), [], new Dictionary<string, object?>(), null!);
        new PrivateApiAuthorizationAttribute().OnActionExecuting(context);
        return context;
    }

    [Fact]
    public void Matching_key_runs_the_action_as_the_WebApi_client()
    {
        var context = Run("s3cret", ["s3cret"]);

        var user = context.HttpContext.User;
        Assert.Equal(
            (null, "Bearer", "WebApi Client", "s3cret"),
            (context.Result, user.Identity!.AuthenticationType, user.Identity.Name, user.FindFirstValue(ClaimTypes.NameIdentifier)));
    }

    /// <summary>
    /// Each case expects 401: no header, a different value, an empty key with an empty header, and
    /// several header values even when one of them matches.
    /// </summary>
    [Theory]
    [InlineData("s3cret")]
    [InlineData("s3cret", "wrong")]
    [InlineData("", "")]
    [InlineData("s3cret", "wrong", "s3cret")]
    public void Other_requests_get_401(string apiKey, params string[] header)
    {
        Assert.IsType<UnauthorizedResult>(Run(apiKey, header).Result);
    }
}
