/*
 * Guards controller actions with a shared API key by comparing the configured "ApiKey" value with
 * the first X-Api-Key request header. On a match it replaces the request user with a claims
 * principal holding that key; otherwise it ends the request with 401.
 */
using System.Diagnostics.CodeAnalysis;
using System.Security.Claims;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;

namespace Mivolin.AspNetCore.Attributes;

[ExcludeFromCodeCoverage]
public class PrivateApiAuthorizationAttribute : ActionFilterAttribute
{
    private const string ApiKeyHeaderName = "X-Api-Key";
    public override void OnActionExecuting(ActionExecutingContext context)
    {
        var apiKey = context.HttpContext.RequestServices.GetRequiredService<IConfiguration>()["ApiKey"];
        // A missing or empty configured key rejects every request, so an empty header can never
        // match.
        if (!string.IsNullOrEmpty(apiKey) &&
            context.HttpContext.Request.Headers.TryGetValue(ApiKeyHeaderName, out var apiKeys))
        {
            var requestApiKey = apiKeys.FirstOrDefault();

            // FixedTimeEquals takes the same time wherever the bytes differ, and returns false
            // when the lengths differ.
            if (requestApiKey is not null &&
                CryptographicOperations.FixedTimeEquals(
                    Encoding.UTF8.GetBytes(apiKey),
                    Encoding.UTF8.GetBytes(requestApiKey)))
            {
                var identity = new ClaimsIdentity("Bearer");
                identity.AddClaim(new Claim(ClaimTypes.NameIdentifier, apiKey));
                identity.AddClaim(new Claim(ClaimTypes.Name, "WebApi Client"));

                context.HttpContext.User = new ClaimsPrincipal(identity);

                return;
            }
        }
        
        // Setting Result keeps the action from running.
        context.Result = new UnauthorizedResult();
    }
}
