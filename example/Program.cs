/*
 * Runs a small in-memory notes API whose endpoints wrap each outcome in a Result and let the
 * Result extensions pick the HTTP answer. Notes live in a concurrent dictionary keyed by ids from
 * a shared counter. A missing note becomes a NotFoundException.
 */
using System.Collections.Concurrent;
using Mivolin.Application.Common.Exceptions;
using Mivolin.Application.Common.Monads;
using Mivolin.AspNetCore.Extensions.Api;

var builder = WebApplication.CreateBuilder(args);
builder.Services.AddControllers();
// Lets Results.Forbid() answer 403.
builder.Services.AddAuthentication().AddBearerToken();
var app = builder.Build();
app.MapControllers();

var notes = new ConcurrentDictionary<int, string>();
var lastId = 0;
Exception NotFound(int id) => new NotFoundException($"Note {id} was not found.");

app.MapGet("/notes/{id:int}", (int id) => (notes.TryGetValue(id, out var text)
    ? new Result<string>(text)
    : new(NotFound(id))).ToOk(t => new { id, text = t }));

app.MapPost("/notes", (string? text) =>
{
    // Null, empty or whitespace text becomes a validation failure. The tests show this answers 400
    // with the message and each failure on its own line.
    if (string.IsNullOrWhiteSpace(text))
    {
        var failures = new Dictionary<string, string[]> { ["text"] = ["Text must not be empty."] };
        return new Result<string>(new ValidationException("The note is not valid.", failures)).ToCreated("/notes");
    }

    // The interlocked increment gives each concurrent post its own id, and the first note gets 1.
    var id = Interlocked.Increment(ref lastId);
    notes[id] = text;
    return new Result<string>(text).ToCreated($"/notes/{id}");
});

app.MapDelete("/notes/{id:int}", (int id) =>
    (notes.TryRemove(id, out _) ? new Result() : new(NotFound(id))).ToNoContent());

app.Run();
