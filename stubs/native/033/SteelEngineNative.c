/* Stand-in for the steel host's drawing loader (ASRealDWGLoaderMgd) that part 033 calls through P/Invoke: it
   prepares the process environment for the drawing engine; there is no engine here, so there is nothing to
   prepare and the call succeeds. */
#include <stdint.h>

int32_t SetupEnvironmentForRevit(void) { return 0; }
