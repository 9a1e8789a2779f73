/*
 * Stand-in for the maker's native module "C02" (C02.dll): the external screen-training program
 * ("投屏"/脑电训练) that VideoScreen starts, feeds with parameters and hands the screen to.
 * The real module opens its own window and calls back into the program through the registered
 * UnityCallBack slots (0 test, 1 show, 2 hide, 3 exit, 4 set-param, 5 Enter, 6..8 keys 1..3, 9 A).
 * This stand-in opens nothing: it keeps what it is told (callbacks, parameters, models, started)
 * and calls a slot back only when the host asks it to (C02_Fire), as the device would on its own
 * events. Its window ends, reporting the exit (slot 3), on UnityExit or on the Escape key that
 * the host hands it while it is open (C02_Escape). The host also sets its key state (C02_SetKeys)
 * and reads back what it was told.
 * Built as libC02.so beside the program by stubs/C02/C02.targets with the machine's C compiler.
 */
#include <stdlib.h>
#include <string.h>

typedef char *(*UnityCallBack)(const char *s);

#define SLOTS 16
#define PARAMS 64

static UnityCallBack callbacks[SLOTS];
static float params[PARAMS];
static int models[PARAMS];
static int started;
static int starts;
static int keyUp;
static int keyDown;

/* A string handed to the runtime is freed by it (free on Unix), so it is always allocated. */
static char *copy(const char *s)
{
    return strdup(s != NULL ? s : "");
}

char *T01(int a, int b)
{
    (void)a;
    (void)b;
    return copy("C02");
}

int GetHandle(void)
{
    return 1;
}

int SetCallBack(int num, UnityCallBack cb)
{
    if (num < 0 || num >= SLOTS)
    {
        return -1;
    }
    callbacks[num] = cb;
    return 0;
}

int UnityStart(void)
{
    started = 1;
    starts++;
    return 0;
}

/* An open window closes and reports its exit through the registered slot; the answer is freed. */
static void end(void)
{
    if (!started)
    {
        return;
    }
    started = 0;
    if (callbacks[3] != NULL)
    {
        free(callbacks[3](""));
    }
}

int UnityExit(void)
{
    end();
    return 0;
}

void SetParam(int param, float val)
{
    if (param >= 0 && param < PARAMS)
    {
        params[param] = val;
    }
}

void SetModel(int param, int val)
{
    if (param >= 0 && param < PARAMS)
    {
        models[param] = val;
    }
}

int GetKeUpPress(void)
{
    return keyUp;
}

int GetKeDownPress(void)
{
    return keyDown;
}

/* ---- the host's side: what a test or the start does in the device's place ---- */

/* Calls the callback registered in a slot, as the module does on its own events; NULL if none. */
char *C02_Fire(int num, const char *s)
{
    if (num < 0 || num >= SLOTS || callbacks[num] == NULL)
    {
        return NULL;
    }
    return callbacks[num](s);
}

/* The Escape key pressed while the window is open (it has the focus then) ends it. */
void C02_Escape(void)
{
    end();
}

void C02_SetKeys(int up, int down)
{
    keyUp = up;
    keyDown = down;
}

float C02_GetParam(int param)
{
    return param >= 0 && param < PARAMS ? params[param] : 0;
}

int C02_GetModel(int param)
{
    return param >= 0 && param < PARAMS ? models[param] : 0;
}

/* 1 while started (between UnityStart and UnityExit); the number of starts so far. */
int C02_IsStarted(void)
{
    return started;
}

int C02_Starts(void)
{
    return starts;
}

void C02_Reset(void)
{
    memset(callbacks, 0, sizeof(callbacks));
    memset(params, 0, sizeof(params));
    memset(models, 0, sizeof(models));
    started = 0;
    starts = 0;
    keyUp = 0;
    keyDown = 0;
}
