/*
 * Holds the tracking data the desktop client serializes as JSON: the current day's tracked
 * seconds, activity not yet batched, and batches with their upload-attempt details, plus a
 * screenshot upload record. DesktopIdentity picks the employee id out of a server JSON response
 * and decides whether the signed-in alias differs from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using InputIntegrity = TimeTracker.Shared.InputIntegrityEvidence;

namespace TimeTracker.Desktop;

internal sealed class LocalActivityState
{
    public string CurrentDate { get; set; } = string.Empty;
    public int CurrentTrackedSeconds { get; set; }
    public Dictionary<string, int> UnbatchedActivity { get; set; } = [];
    public List<LocalActivityBatch> PendingBatches { get; set; } = [];
    public DateTime LastSavedAtUtc { get; set; }
    public bool WasTracking { get; set; }
    public bool WasOnBreak { get; set; }
    public bool LegacyRecoveryPrepared { get; set; }
    public InputIntegrity? UnbatchedInputIntegrity { get; set; }
}

internal sealed class LocalActivityBatch
{
    public string BatchId { get; set; } = string.Empty;
    public DateTime CapturedAtUtc { get; set; }
    public string LocalWorkDate { get; set; } = string.Empty;
    public Dictionary<string, int> ActivityLogs { get; set; } = [];
    public bool IsLegacyRecovery { get; set; }
    public InputIntegrity? InputIntegrity { get; set; }
    public int? LastUploadStatusCode { get; set; }
    public string LastUploadReason { get; set; } = string.Empty;
    public DateTime LastUploadAttemptUtc { get; set; }
    public DateTime FirstUploadAttemptUtc { get; set; }
    public int UploadAttemptCount { get; set; }

    /// <summary>
    /// Recomputed from ActivityLogs on each read and left out of JSON. Negative entries count as
    /// zero, so values 30, -5 and 10 give 40.
    /// </summary>
    [JsonIgnore]
    public int DurationSeconds => ActivityLogs.Values.Sum(value => Math.Max(0, value));
}

internal sealed class LocalScreenshotEnvelope
{
    public string UploadId { get; set; } = string.Empty;
    public DateTime CapturedAtUtc { get; set; }
    public string EmployeeId { get; set; } = string.Empty;
    public string WindowTitle { get; set; } = "Unknown";
}

internal static class DesktopIdentity
{
    /// <summary>
    /// Tries "employeeId" first, then "EmployeeId". A blank or JSON-null value falls through to the
    /// next choice, while a non-string value makes GetString throw. The result is always trimmed.
    /// </summary>
    public static string ResolveCanonicalEmployeeId(JsonElement response, string fallback)
    {
        if (response.TryGetProperty("employeeId", out var canonical) && !string.IsNullOrWhiteSpace(canonical.GetString()))
        {
            return canonical.GetString()!.Trim();
        }

        if (response.TryGetProperty("EmployeeId", out var compatibilityCanonical) && !string.IsNullOrWhiteSpace(compatibilityCanonical.GetString()))
        {
            return compatibilityCanonical.GetString()!.Trim();
        }

        return fallback.Trim();
    }

    /// <summary>
    /// The comparison ignores case but does not trim, so "ab12" against "AB12" gives false and "
    /// ab12" against "ab12" gives true. If either side is blank, the result is false.
    /// </summary>
    public static bool ShouldReassign(string? authenticatedAlias, string? canonicalEmployeeId)
    {
        return !string.IsNullOrWhiteSpace(authenticatedAlias)
            && !string.IsNullOrWhiteSpace(canonicalEmployeeId)
            && !string.Equals(authenticatedAlias, canonicalEmployeeId, StringComparison.OrdinalIgnoreCase);
    }
}
