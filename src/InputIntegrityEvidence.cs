/*
 * Declares an empty, sealed, internal evidence type with no members.
 */
namespace TimeTracker.Shared;

internal sealed class InputIntegrityEvidence;
