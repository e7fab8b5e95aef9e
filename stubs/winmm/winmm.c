/* Stand-in for Windows' winmm.dll and for the MIDI device behind it: it reports one output
 * device and writes each message it is handed as one line of hex bytes to the file named by
 * WINMM_STUB_LOG (standard error when that is unset). Only the functions MidiOut calls. */
#include <stdio.h>
#include <stdlib.h>
#include <stdint.h>
#include <string.h>

/* Mirrors WinMM.Midi.MidiOutCaps as Mono marshals it. */
typedef struct {
	int16_t wMid, wPid;
	int32_t vDriverVersion;
	char szPname[32];
	int16_t wTechnology, wVoices, wNotes, wChannelMask;
	int32_t dwSupport;
} MidiOutCaps;

/* Mirrors WinMM.Midi.MidiHeader. */
typedef struct {
	unsigned char *data;
	int32_t bufferLength, bytesRecorded;
	uintptr_t user;
	int32_t flags;
	void *next;
	uintptr_t reserved;
	int32_t offset;
	uintptr_t reservedArray[8];
} MidiHeader;

#define MMSYSERR_BADDEVICEID 2
#define MMSYSERR_INVALHANDLE 5
#define MHDR_DONE 1
#define MHDR_PREPARED 2

static FILE *out;

int midiOutGetDevCaps(uintptr_t id, MidiOutCaps *caps, int size)
{
	if (id != 0)
		return MMSYSERR_BADDEVICEID;
	memset(caps, 0, size);
	strcpy(caps->szPname, "Stand-in MIDI Out");
	caps->wTechnology = 1;
	caps->wChannelMask = -1;
	return 0;
}

int midiOutOpen(void **handle, int id, void *callback, void *instance, int flags)
{
	const char *path = getenv("WINMM_STUB_LOG");
	if (id != 0)
		return MMSYSERR_BADDEVICEID;
	out = path ? fopen(path, "a") : stderr;
	*handle = out;
	return 0;
}

int midiOutPrepareHeader(void *handle, MidiHeader *hdr, int size)
{
	hdr->flags |= MHDR_PREPARED;
	return 0;
}

int midiOutLongMsg(void *handle, MidiHeader *hdr, int size)
{
	if (handle != out || !out)
		return MMSYSERR_INVALHANDLE;
	for (int i = 0; i < hdr->bufferLength; i++)
		fprintf(out, i ? " %02X" : "%02X", hdr->data[i]);
	fputc('\n', out);
	fflush(out);
	hdr->flags |= MHDR_DONE;
	return 0;
}

int midiOutUnprepareHeader(void *handle, MidiHeader *hdr, int size)
{
	hdr->flags &= ~MHDR_PREPARED;
	return 0;
}

int midiOutClose(void *handle)
{
	if (handle != out || !out)
		return MMSYSERR_INVALHANDLE;
	if (out != stderr)
		fclose(out);
	out = NULL;
	return 0;
}
