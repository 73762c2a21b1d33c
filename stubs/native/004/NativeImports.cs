// Stand-in for the CAD host's native core: makes part 004's own native stand-in namespace visible to its files (this assembly only).
global using NativeCore;
