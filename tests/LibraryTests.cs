/*
 * xUnit tests pin the desktop library's behaviour: picking the canonical employee ID, deciding
 * reassignment, and JSON round trips of activity state and screenshot envelopes.
 */
using System;
using System.Text.Json;
using Xunit;

namespace TimeTracker.Desktop.Tests;

public class LibraryTests
{
    /// <summary>
    /// Expected order: trimmed employeeId, then trimmed EmployeeId when the first is blank, then
    /// the trimmed alias when both are blank.
    /// </summary>
    [Theory]
    [InlineData("""{"employeeId":" E1 ","EmployeeId":"E2"}""", "E1")]
    [InlineData("""{"employeeId":" ","EmployeeId":" E2 "}""", "E2")]
    [InlineData("""{"EmployeeId":""}""", "alias")]
    public void ResolvesCanonicalEmployeeId(string response, string expected)
    {
        using var document = JsonDocument.Parse(response);
        Assert.Equal(expected, DesktopIdentity.ResolveCanonicalEmployeeId(document.RootElement, " alias "));
    }

    /// <summary>
    /// Reassignment is expected only for a non-blank alias that differs from the ID; "ab12" against
    /// "AB12" shows the match ignores case.
    /// </summary>
    [Theory]
    [InlineData("alias", "E1", true)]
    [InlineData(" ", "E1", false)]
    [InlineData("ab12", "AB12", false)]
    public void DecidesReassignment(string alias, string employeeId, bool expected)
    {
        Assert.Equal(expected, DesktopIdentity.ShouldReassign(alias, employeeId));
    }

    [Fact]
    public void ActivityStateRoundTripsWithoutDuration()
    {
        var state = new LocalActivityState
        {
            PendingBatches = [new() { BatchId = "b1", ActivityLogs = new() { ["editor"] = 30, ["idle"] = -5 }, InputIntegrity = new() }],
        };
        var json = JsonSerializer.Serialize(state);
        var batch = Assert.Single(JsonSerializer.Deserialize<LocalActivityState>(json)!.PendingBatches);

        // Duration is not written but comes back from ActivityLogs; the expected 30 from entries
        // 30 and -5 shows the negative entry adds nothing.
        Assert.DoesNotContain("DurationSeconds", json);
        Assert.Equal("b1", batch.BatchId);
        Assert.Equal(30, batch.DurationSeconds);
        Assert.NotNull(batch.InputIntegrity);
    }

    [Fact]
    public void ScreenshotEnvelopeRoundTrips()
    {
        var envelope = new LocalScreenshotEnvelope { UploadId = "u1", CapturedAtUtc = new DateTime(2026, 12, 13, 9, 30, 0, DateTimeKind.Utc), EmployeeId = "E1", WindowTitle = "Editor" };
        var loaded = JsonSerializer.Deserialize<LocalScreenshotEnvelope>(JsonSerializer.Serialize(envelope))!;

        Assert.Equal((envelope.UploadId, envelope.CapturedAtUtc, envelope.EmployeeId, envelope.WindowTitle), (loaded.UploadId, loaded.CapturedAtUtc, loaded.EmployeeId, loaded.WindowTitle));
    }
}
