using System.Diagnostics;
using GenerativeDesignServer.Configuration;

namespace GenerativeDesignServer.Dynamo;

/// <summary>A started worker process, its slot in the pool and the port its player listens on.</summary>
internal record ProcessData(Process Process, int ProcessIndex, int Port, DynamoProcessSettings Settings);
