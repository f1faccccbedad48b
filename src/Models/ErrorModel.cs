/*
 * Body whose Error text the tests read from failure answers, starting empty.
 */
namespace Mivolin.AspNetCore.Models;

public class ErrorModel
{
    public string Error { get; set; } = "";
}
