/* Stand-in for the native sound library sdlib_android (SdLibAPI.cs): the bookkeeping of banks and
 * sounds (ids above 0, existence, start, stop, volume, pause, suspend and resume). No audio is
 * played. */
#include <stdint.h>
#include <stdlib.h>

#define MAX_BANKS 512
#define MAX_SOUNDS 1024

typedef struct { int used; int bank; int playing; int paused; float volume; } Sound;

static int created = 0;
static int suspended = 0;
static const void *banks[MAX_BANKS + 1];
static Sound sounds[MAX_SOUNDS + 1];
static int next_sound = 1;

static Sound *sound(int id)
{
   return (id > 0 && id <= MAX_SOUNDS && sounds[id].used) ? &sounds[id] : NULL;
}

int SdSoundSystem_Create(const char *config) { created = 1; suspended = 0; return 0; }

void SdSoundSystem_Release(void)
{
   for (int i = 0; i <= MAX_BANKS; i++) banks[i] = NULL;
   for (int i = 0; i <= MAX_SOUNDS; i++) sounds[i].used = 0;
   created = 0;
}

int SdSoundSystem_Suspend(void) { suspended = 1; return 0; }
int SdSoundSystem_Resume(void) { suspended = 0; return 0; }
int SdSoundSystem_SetAssetManagerFromJava(void *assetManager) { return 0; }

/* A bank id above 0 for data in memory; 0 when there is no system or no room. */
int SdSoundSystem_AddData(const void *akb)
{
   if (!created || !akb) return 0;
   for (int i = 1; i <= MAX_BANKS; i++)
   {
      if (!banks[i]) { banks[i] = akb; return i; }
   }
   return 0;
}

int SdSoundSystem_RemoveData(int bank)
{
   if (bank <= 0 || bank > MAX_BANKS || !banks[bank]) return -1;
   banks[bank] = NULL;
   for (int i = 1; i <= MAX_SOUNDS; i++)
   {
      if (sounds[i].used && sounds[i].bank == bank) sounds[i].used = 0;
   }
   return 0;
}

int SdSoundSystem_CreateSound(int bank, int index)
{
   if (bank <= 0 || bank > MAX_BANKS || !banks[bank] || index < 0) return 0;
   for (int n = 0; n < MAX_SOUNDS; n++)
   {
      int id = next_sound;
      next_sound = next_sound % MAX_SOUNDS + 1;
      if (!sounds[id].used)
      {
         sounds[id] = (Sound){ 1, bank, 0, 0, 1.0f };
         return id;
      }
   }
   return 0;
}

int SdSoundSystem_SoundCtrl_Start(int id, int ms)
{
   Sound *s = sound(id);
   if (!s) return -1;
   s->playing = 1;
   return 0;
}

/* A stopped sound is removed, as the real system deletes it. */
void SdSoundSystem_SoundCtrl_Stop(int id, int ms)
{
   Sound *s = sound(id);
   if (s) s->used = 0;
}

int SdSoundSystem_SoundCtrl_IsExist(int id) { return sound(id) != NULL; }

void SdSoundSystem_SoundCtrl_SetPause(int id, int on, int ms)
{
   Sound *s = sound(id);
   if (s) s->paused = on != 0;
}

int SdSoundSystem_SoundCtrl_IsPaused(int id)
{
   Sound *s = sound(id);
   return s ? (s->paused || suspended) : 0;
}

void SdSoundSystem_SoundCtrl_SetVolume(int id, float volume, int ms)
{
   Sound *s = sound(id);
   if (s) s->volume = volume < 0 ? 0 : (volume > 1 ? 1 : volume);
}

float SdSoundSystem_SoundCtrl_GetVolume(int id)
{
   Sound *s = sound(id);
   return s ? s->volume : 0.0f;
}
