/* Stand-in for the vendor's native sign-in library that part 001 calls through P/Invoke: nobody is ever signed in. */
#include <stddef.h>

enum { OK = 1000, NOT_LOGGED_IN = 3016, PROXY_NOT_FOUND = 3048, IS_INIT = 1 };
static int initialized;
static int server = -1;
static char config;

int idsdk_init(void) { initialized = 1; return OK; }
int idsdk_deinit(void) { initialized = 0; return OK; }
/* Only "is initialised" can be true; logged in, login valid and token expired are all false. */
unsigned char idsdk_get_boolean(int key) { return key == IS_INIT && initialized; }
void *idsdk_create_product_config(const char *client_id, const char *scope) { return &config; }
void idsdk_set_product_line_name(void *c, const char *v) {}
void idsdk_set_product_release_id(void *c, const char *v) {}
void idsdk_set_product_build_id(void *c, const char *v) {}
int idsdk_set_product_config(int s, void *c) { return OK; }
int idsdk_set_server(int s) { server = s; return OK; }
int idsdk_get_environment(void) { return -1; }
int idsdk_get_server(void) { return server; }
int idsdk_set_host(void *handle) { return OK; }
int idsdk_set_process_id(int id) { return OK; }
int idsdk_add_event_callback(void *callback, void *data) { return OK; }
int idsdk_remove_event_callback(void *callback) { return OK; }
int idsdk_dispatch_events(void) { return OK; }
int idsdk_quit_server_process(int timeout_ms) { return OK; }
/* Everything that needs a signed-in user answers "user not logged in" and writes nothing. */
int idsdk_login(void) { return NOT_LOGGED_IN; }
int idsdk_logout(int flags) { return NOT_LOGGED_IN; }
int idsdk_get_token(void *token) { return NOT_LOGGED_IN; }
int idsdk_get_token_blocking(void *token) { return NOT_LOGGED_IN; }
int idsdk_refresh_token(void) { return NOT_LOGGED_IN; }
int idsdk_get_user_info(void *info) { return NOT_LOGGED_IN; }
int idsdk_get_session_uri(const char *uri, unsigned char encoded, void *out) { return NOT_LOGGED_IN; }
int idsdk_get_profile_info(void *out) { return NOT_LOGGED_IN; }
int idsdk_get_versions(void *out) { return NOT_LOGGED_IN; }
int idsdk_has_proxy_info(const char *server_name, unsigned port) { return PROXY_NOT_FOUND; }
int idsdk_get_proxy_info(void *out, const char *server_name, unsigned port) { return PROXY_NOT_FOUND; }
int idsdk_set_proxy_info(void *in) { return OK; }
int idsdk_clear_proxy_info(void) { return OK; }
