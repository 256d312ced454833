/* Stand-in for the native DaltalorEncryptionDll library (beans/NetTools.cs: sk, se, sd, sf): a
 * keyed, reversible cipher with an integrity check, written for this stand-in. Not the real
 * algorithm. Layout of a sealed message: version byte, 4-byte nonce, the data XORed with a
 * keystream drawn from the key and nonce, then a 4-byte check over key, nonce and data. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

enum { SUCCESS, OUT_OF_MEMORY, ERROR, BROKEN, INVALID_VERSION, INVALID_ARGS, NOTSET };

typedef struct { void *data; int size; int code; } AlgorithmResult;

#define VERSION 1
#define HEAD 5
#define TAIL 4

static char *native_key = NULL;

static uint64_t hash64(const char *key, uint32_t nonce)
{
   uint64_t h = 1469598103934665603ULL ^ nonce;
   for (const unsigned char *p = (const unsigned char *)key; *p; p++) h = (h ^ *p) * 1099511628211ULL;
   return h ? h : 1;
}

static uint32_t check(const char *key, uint32_t nonce, const unsigned char *data, int size)
{
   uint32_t h = 2166136261u ^ nonce;
   for (const unsigned char *p = (const unsigned char *)key; *p; p++) h = (h ^ *p) * 16777619u;
   for (int i = 0; i < size; i++) h = (h ^ data[i]) * 16777619u;
   return h;
}

static void crypt(const char *key, uint32_t nonce, const unsigned char *in, unsigned char *out, int size)
{
   uint64_t s = hash64(key, nonce);
   for (int i = 0; i < size; i++)
   {
      s ^= s >> 12; s ^= s << 25; s ^= s >> 27;
      out[i] = in[i] ^ (unsigned char)((s * 2685821657736338717ULL) >> 56);
   }
}

static void put32(unsigned char *p, uint32_t v) { for (int i = 0; i < 4; i++) p[i] = (unsigned char)(v >> (8 * i)); }
static uint32_t get32(const unsigned char *p) { return p[0] | (p[1] << 8) | (p[2] << 16) | ((uint32_t)p[3] << 24); }

static int fail(AlgorithmResult *result, int code)
{
   if (result) { result->data = NULL; result->size = 0; result->code = code; }
   return 0;
}

static const char *pick_key(const char *key)
{
   return (key && *key) ? key : native_key;
}

/* Sets the key used when a call passes none. */
int sk(const char *key)
{
   free(native_key);
   native_key = key ? strdup(key) : NULL;
   return native_key != NULL;
}

int se(const unsigned char *data, int size, AlgorithmResult *result, const char *key)
{
   static int seeded = 0;
   if (!seeded) { srand((unsigned)time(NULL) ^ (unsigned)clock()); seeded = 1; }
   if (!result || !data || size < 0) return fail(result, INVALID_ARGS);
   key = pick_key(key);
   if (!key) return fail(result, NOTSET);
   unsigned char *out = malloc(HEAD + size + TAIL);
   if (!out) return fail(result, OUT_OF_MEMORY);
   uint32_t nonce = ((uint32_t)rand() << 16) ^ (uint32_t)rand();
   out[0] = VERSION;
   put32(out + 1, nonce);
   crypt(key, nonce, data, out + HEAD, size);
   put32(out + HEAD + size, check(key, nonce, data, size));
   result->data = out;
   result->size = HEAD + size + TAIL;
   result->code = SUCCESS;
   return 1;
}

int sd(const unsigned char *data, int size, AlgorithmResult *result, const char *key)
{
   if (!result || !data || size < HEAD + TAIL) return fail(result, INVALID_ARGS);
   key = pick_key(key);
   if (!key) return fail(result, NOTSET);
   if (data[0] != VERSION) return fail(result, INVALID_VERSION);
   int length = size - HEAD - TAIL;
   unsigned char *out = malloc(length + 1);
   if (!out) return fail(result, OUT_OF_MEMORY);
   uint32_t nonce = get32(data + 1);
   crypt(key, nonce, data + HEAD, out, length);
   if (check(key, nonce, out, length) != get32(data + HEAD + length))
   {
      free(out);
      return fail(result, BROKEN);
   }
   out[length] = 0;
   result->data = out;
   result->size = length;
   result->code = SUCCESS;
   return 1;
}

/* Frees what se or sd handed out. */
void sf(AlgorithmResult *result)
{
   if (!result) return;
   free(result->data);
   result->data = NULL;
   result->size = 0;
   result->code = NOTSET;
}
