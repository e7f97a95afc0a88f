/*
 * Command-line demo reading three JSON files named by its arguments. It resolves a canonical
 * employee ID from a sign-in response and reports whether local data should move off the alias. It
 * lists each pending activity batch's duration, writes the state back as JSON, then prints one
 * screenshot envelope.
 */
using System;
using System.IO;
using System.Text.Json;
using TimeTracker.Desktop;

// Arguments: <local alias> <sign-in response.json> <activity state.json> <screenshot envelope.json>
var alias = args[0];
using var response = JsonDocument.Parse(File.ReadAllText(args[1]));
var employeeId = DesktopIdentity.ResolveCanonicalEmployeeId(response.RootElement, alias);
Console.WriteLine($"Canonical employee ID: {employeeId}");
Console.WriteLine($"Reassign local data: {DesktopIdentity.ShouldReassign(alias, employeeId)}");

var state = JsonSerializer.Deserialize<LocalActivityState>(File.ReadAllText(args[2]))!;
foreach (var batch in state.PendingBatches)
{
    Console.WriteLine($"Batch {batch.BatchId}: {batch.DurationSeconds} s");
}

// Re-serializing shows the stored shape, which the tests expect to omit DurationSeconds.
Console.WriteLine(JsonSerializer.Serialize(state));

var screenshot = JsonSerializer.Deserialize<LocalScreenshotEnvelope>(File.ReadAllText(args[3]))!;
Console.WriteLine($"Screenshot {screenshot.UploadId} of {screenshot.EmployeeId} at {screenshot.CapturedAtUtc:O}: {screenshot.WindowTitle}");
