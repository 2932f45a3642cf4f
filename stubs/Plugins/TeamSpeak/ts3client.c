/* Stand-in for the TeamSpeak client SDK's native library (ts3client_win32): the 41 functions src's
 * PLVoiceChatManager declares, with its signatures. Every call succeeds (0, the SDK's ERROR_ok); no device and
 * no socket are opened and there is no server, so the channel and client lists are empty and nothing is ever
 * created or heard. The client-local state the game sets is kept for it to read back: its client variables (own
 * self variables, CLIENT_IS_MUTED of the clients it mutes) and the playback config values. Lists and strings that
 * the game hands to ts3client_freeMemory are malloc'd; the others are static. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

typedef uint16_t anyID;

enum { ERROR_ok = 0, OWN_CLIENT_ID = 1, CLIENT_IS_MUTED = 16 };

/* Client variables by connection, client and flag; a connection's go with it. */
struct client_variable { uint64_t connection; anyID client; unsigned int flag; int value; };
static struct client_variable *client_variables;
static int client_variable_count;

struct config_value { char *ident; char *value; };
static struct config_value *playback_config;
static int playback_config_count;

static uint64_t last_connection;
static int identity_count;

static void set_client_variable(uint64_t connection, anyID client, unsigned int flag, int value)
{
    for (int i = 0; i < client_variable_count; i++) {
        struct client_variable *v = &client_variables[i];
        if (v->connection == connection && v->client == client && v->flag == flag) {
            v->value = value;
            return;
        }
    }
    client_variables = realloc(client_variables, (client_variable_count + 1) * sizeof *client_variables);
    client_variables[client_variable_count++] = (struct client_variable){ connection, client, flag, value };
}

/* A list of zeroed entries: the terminator alone. */
static void *empty_list(size_t entry_size)
{
    return calloc(1, entry_size);
}

static unsigned int set_muted(uint64_t connection, const anyID *clientIDArray, int muted)
{
    for (; *clientIDArray != 0; clientIDArray++) {
        set_client_variable(connection, *clientIDArray, CLIENT_IS_MUTED, muted);
    }
    return ERROR_ok;
}

unsigned int ts3client_initClientLib(const void *functionPointers, const void *functionRarePointers, int usedLogTypes,
    const char *logFileFolder, const char *resourcesFolder)
{
    return ERROR_ok;
}

unsigned int ts3client_getClientLibVersion(char **result)
{
    *result = "3.0.0 (stand-in)";
    return ERROR_ok;
}

unsigned int ts3client_createIdentity(char **result)
{
    static char identity[32];
    snprintf(identity, sizeof identity, "stand-in-identity-%d", ++identity_count);
    *result = identity;
    return ERROR_ok;
}

unsigned int ts3client_spawnNewServerConnectionHandler(int port, uint64_t *result)
{
    *result = ++last_connection;
    return ERROR_ok;
}

unsigned int ts3client_openCaptureDevice(uint64_t serverConnectionHandlerID, const char *modeID, const char *captureDevice)
{
    return ERROR_ok;
}

unsigned int ts3client_openPlaybackDevice(uint64_t serverConnectionHandlerID, const char *modeID, const char *playbackDevice)
{
    return ERROR_ok;
}

unsigned int ts3client_startConnection(uint64_t serverConnectionHandlerID, const char *identity, const char *ip,
    unsigned int port, const char *nickname, const char **defaultChannelArray, const char *defaultChannelPassword,
    const char *serverPassword)
{
    return ERROR_ok;
}

/* "" is the SDK's name for the default mode. */
unsigned int ts3client_getDefaultPlayBackMode(char **result)
{
    *result = "";
    return ERROR_ok;
}

unsigned int ts3client_getDefaultCaptureMode(char **result)
{
    *result = "";
    return ERROR_ok;
}

/* A device is a (name, ID) pair; the default one has empty strings, as no device is present. */
static char *default_device[2] = { "", "" };

unsigned int ts3client_getDefaultPlaybackDevice(const char *mode, char ***result)
{
    *result = default_device;
    return ERROR_ok;
}

unsigned int ts3client_getDefaultCaptureDevice(const char *mode, char ***result)
{
    *result = default_device;
    return ERROR_ok;
}

unsigned int ts3client_getCaptureModeList(char ***result)
{
    *result = empty_list(sizeof(char *));
    return ERROR_ok;
}

unsigned int ts3client_closeCaptureDevice(uint64_t serverConnectionHandlerID)
{
    return ERROR_ok;
}

unsigned int ts3client_getPlaybackModeList(char ***result)
{
    *result = empty_list(sizeof(char *));
    return ERROR_ok;
}

unsigned int ts3client_getPlaybackDeviceList(const char *mode, char ****result)
{
    *result = empty_list(sizeof(char **));
    return ERROR_ok;
}

unsigned int ts3client_getCaptureDeviceList(const char *mode, char ****result)
{
    *result = empty_list(sizeof(char **));
    return ERROR_ok;
}

unsigned int ts3client_setLogVerbosity(int logVerbosity)
{
    return ERROR_ok;
}

unsigned int ts3client_setClientSelfVariableAsInt(uint64_t serverConnectionHandlerID, unsigned int flag, int value)
{
    set_client_variable(serverConnectionHandlerID, OWN_CLIENT_ID, flag, value);
    return ERROR_ok;
}

unsigned int ts3client_flushClientSelfUpdates(uint64_t serverConnectionHandlerID, const char *returnCode)
{
    return ERROR_ok;
}

unsigned int ts3client_setLocalTestMode(uint64_t serverConnectionHandlerID, int status)
{
    return ERROR_ok;
}

unsigned int ts3client_setClientVolumeModifier(uint64_t serverConnectionHandlerID, anyID clientID, float value)
{
    return ERROR_ok;
}

unsigned int ts3client_setPlaybackConfigValue(uint64_t serverConnectionHandlerID, const char *ident, const char *value)
{
    int i = 0;
    while (i < playback_config_count && strcmp(playback_config[i].ident, ident) != 0) {
        i++;
    }
    if (i == playback_config_count) {
        playback_config = realloc(playback_config, (playback_config_count + 1) * sizeof *playback_config);
        playback_config[playback_config_count++] = (struct config_value){ strdup(ident), NULL };
    }
    free(playback_config[i].value);
    playback_config[i].value = strdup(value);
    return ERROR_ok;
}

unsigned int ts3client_getPlaybackConfigValueAsFloat(uint64_t serverConnectionHandlerID, const char *ident, float *result)
{
    *result = 0.0f;
    for (int i = 0; i < playback_config_count; i++) {
        if (strcmp(playback_config[i].ident, ident) == 0) {
            *result = strtof(playback_config[i].value, NULL);
        }
    }
    return ERROR_ok;
}

unsigned int ts3client_setPreProcessorConfigValue(uint64_t serverConnectionHandlerID, const char *ident, const char *value)
{
    return ERROR_ok;
}

/* No server: no channel is listed, and channel settings and creation go nowhere. */
unsigned int ts3client_getChannelList(uint64_t serverConnectionHandlerID, uint64_t **result)
{
    *result = empty_list(sizeof(uint64_t));
    return ERROR_ok;
}

unsigned int ts3client_getChannelClientList(uint64_t serverConnectionHandlerID, uint64_t channelID, anyID **result)
{
    *result = empty_list(sizeof(anyID));
    return ERROR_ok;
}

unsigned int ts3client_getChannelVariableAsString(uint64_t serverConnectionHandlerID, uint64_t channelID, uint16_t flag,
    char **result)
{
    *result = empty_list(sizeof(char));
    return ERROR_ok;
}

unsigned int ts3client_setChannelVariableAsString(uint64_t serverConnectionHandlerID, uint64_t channelID, uint16_t flag,
    const char *value)
{
    return ERROR_ok;
}

unsigned int ts3client_setChannelVariableAsInt(uint64_t serverConnectionHandlerID, uint64_t channelID, uint16_t flag,
    int value)
{
    return ERROR_ok;
}

unsigned int ts3client_setChannelVariableAsUInt64(uint64_t serverConnectionHandlerID, uint64_t channelID, uint16_t flag,
    uint64_t value)
{
    return ERROR_ok;
}

unsigned int ts3client_flushChannelCreation(uint64_t serverConnectionHandlerID, uint64_t channelParentID,
    const char *returnCode)
{
    return ERROR_ok;
}

unsigned int ts3client_destroyClientLib(void)
{
    return ERROR_ok;
}

unsigned int ts3client_destroyServerConnectionHandler(uint64_t serverConnectionHandlerID)
{
    int kept = 0;
    for (int i = 0; i < client_variable_count; i++) {
        if (client_variables[i].connection != serverConnectionHandlerID) {
            client_variables[kept++] = client_variables[i];
        }
    }
    client_variable_count = kept;
    return ERROR_ok;
}

unsigned int ts3client_requestClientMove(uint64_t serverConnectionHandlerID, anyID clientID, uint64_t newChannelID,
    const char *password, const char *returnCode)
{
    return ERROR_ok;
}

unsigned int ts3client_getClientID(uint64_t serverConnectionHandlerID, anyID *result)
{
    *result = OWN_CLIENT_ID;
    return ERROR_ok;
}

unsigned int ts3client_requestChannelSubscribeAll(uint64_t serverConnectionHandlerID, const char *returnCode)
{
    return ERROR_ok;
}

/* The ID arrays end with a 0 entry. */
unsigned int ts3client_requestMuteClients(uint64_t serverConnectionHandlerID, const anyID *clientIDArray,
    const char *returnCode)
{
    return set_muted(serverConnectionHandlerID, clientIDArray, 1);
}

unsigned int ts3client_requestUnmuteClients(uint64_t serverConnectionHandlerID, const anyID *clientIDArray,
    const char *returnCode)
{
    return set_muted(serverConnectionHandlerID, clientIDArray, 0);
}

unsigned int ts3client_freeMemory(void *pointer)
{
    free(pointer);
    return ERROR_ok;
}

/* A variable the game never set reads 0. */
unsigned int ts3client_getClientVariableAsInt(uint64_t serverConnectionHandlerID, anyID clientID, uint16_t flag,
    int *result)
{
    *result = 0;
    for (int i = 0; i < client_variable_count; i++) {
        struct client_variable *v = &client_variables[i];
        if (v->connection == serverConnectionHandlerID && v->client == clientID && v->flag == flag) {
            *result = v->value;
        }
    }
    return ERROR_ok;
}

unsigned int ts3client_stopConnection(uint64_t serverConnectionHandlerID, const char *quitMessage)
{
    return ERROR_ok;
}
