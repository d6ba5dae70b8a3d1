/*
 * A stand-in for the system's Simple MAPI mail client (mapi32.dll), for runs and tests on Linux.
 * Mono loads it for DllImport("mapi32.dll") as libmapi32.so (put its folder in LD_LIBRARY_PATH).
 *
 * MAPISendMail "sends" into the folder named by MAPI_OUTBOX: message-<n>.txt holds the recipients,
 * subject and text, and each attachment is copied beside it as message-<n>-<file name>. Without
 * MAPI_OUTBOX there is no mail system to log on to, so it returns MAPI_E_LOGIN_FAILURE. The UI flags
 * are ignored. Only MAPISendMail is implemented, as the program calls nothing else.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>
#include <unistd.h>

#define SUCCESS_SUCCESS 0
#define MAPI_E_FAILURE 2
#define MAPI_E_LOGIN_FAILURE 3
#define MAPI_E_ATTACHMENT_NOT_FOUND 11

/* Windows' ULONG is 32 bits; handles and pointers are pointer-sized. */
typedef struct { uint32_t ulReserved, ulRecipClass; char *lpszName, *lpszAddress; uint32_t ulEIDSize; void *lpEntryID; } MapiRecipDesc;
typedef struct { uint32_t ulReserved, flFlags, nPosition; char *lpszPathName, *lpszFileName; void *lpFileType; } MapiFileDesc;
typedef struct {
	uint32_t ulReserved;
	char *lpszSubject, *lpszNoteText, *lpszMessageType, *lpszDateReceived, *lpszConversationID;
	uint32_t flFlags;
	MapiRecipDesc *lpOriginator;
	uint32_t nRecipCount;
	MapiRecipDesc *lpRecips;
	uint32_t nFileCount;
	MapiFileDesc *lpFiles;
} MapiMessage;

static const char *text(const char *s) { return s ? s : ""; }

static int copy_file(const char *sFrom, const char *sTo)
{
	char buf[65536];
	size_t n;
	FILE *in = fopen(sFrom, "rb"), *out;
	if (!in)
		return MAPI_E_ATTACHMENT_NOT_FOUND;
	out = fopen(sTo, "wb");
	while (out && (n = fread(buf, 1, sizeof buf, in)) > 0)
		fwrite(buf, 1, n, out);
	fclose(in);
	return out && fclose(out) == 0 ? SUCCESS_SUCCESS : MAPI_E_FAILURE;
}

uint32_t MAPISendMail(uintptr_t lhSession, uintptr_t ulUIParam, MapiMessage *msg, uint32_t flFlags, uint32_t ulReserved)
{
	static unsigned iCount = 0;
	const char *sOutbox = getenv("MAPI_OUTBOX");
	char sBase[2048], sPath[4096];
	uint32_t i;
	int rc = SUCCESS_SUCCESS;
	FILE *f;

	if (!sOutbox || !*sOutbox)
		return MAPI_E_LOGIN_FAILURE;
	snprintf(sBase, sizeof sBase, "%s/message-%ld-%d-%u", sOutbox, (long)time(NULL), (int)getpid(), ++iCount);
	snprintf(sPath, sizeof sPath, "%s.txt", sBase);
	if (!(f = fopen(sPath, "w")))
		return MAPI_E_FAILURE;
	for (i = 0; i < msg->nRecipCount; i++)
		fprintf(f, "To: %s <%s>\n", text(msg->lpRecips[i].lpszName), text(msg->lpRecips[i].lpszAddress));
	fprintf(f, "Subject: %s\n", text(msg->lpszSubject));
	for (i = 0; i < msg->nFileCount && rc == SUCCESS_SUCCESS; i++)
	{
		const char *sName = msg->lpFiles[i].lpszFileName, *sSlash = strrchr(msg->lpFiles[i].lpszPathName, '/');
		if (!sName || !*sName)
			sName = sSlash ? sSlash + 1 : msg->lpFiles[i].lpszPathName;
		fprintf(f, "Attachment: %s\n", sName);
		snprintf(sPath, sizeof sPath, "%s-%s", sBase, sName);
		rc = copy_file(msg->lpFiles[i].lpszPathName, sPath);
	}
	fprintf(f, "\n%s\n", text(msg->lpszNoteText));
	return fclose(f) == 0 ? rc : MAPI_E_FAILURE;
}
