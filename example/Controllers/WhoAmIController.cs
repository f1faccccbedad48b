/*
 * Answers GET whoami with the name of the user the API-key attribute authenticated.
 */
using Microsoft.AspNetCore.Mvc;
using Mivolin.AspNetCore.Attributes;

namespace Mivolin.AspNetCore.Example.Controllers;

public class WhoAmIController : ControllerBase
{
    [HttpGet("whoami")]
    [PrivateApiAuthorization]
    public string Get() => User.Identity!.Name!;
}
