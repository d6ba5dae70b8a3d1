/*
 * A stand-in for the Navision client's object designer and for ole32's running object table, for
 * runs and tests on Linux. Mono loads it for DllImport("ole32.dll") as libole32.so (put its folder
 * in LD_LIBRARY_PATH); liboleaut32.so is the same file, for GetErrorInfo.
 *
 * The running object table holds one client while NAVCLIENT_SERVER, NAVCLIENT_DATABASE and
 * NAVCLIENT_DB_FILE (the SQLite file the SQL Server stand-in serves) are set; NAVCLIENT_COMPANY is
 * optional. Its designer reads and writes the "Object" table of that file:
 *  - ReadObject returns the BLOB when it holds the object's text, else renders the header and
 *    OBJECT-PROPERTIES from the row;
 *  - WriteObjects keeps Date, Time, Modified and Version List from the text and upserts the row
 *    (company '') with the text as BLOB;
 *  - CompileObject sets Compiled = 1.
 * Only what the program calls is implemented; other methods return E_NOTIMPL.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <sqlite3.h>

typedef int32_t HRESULT;
typedef uint16_t WCHAR;
typedef struct { uint32_t d1; uint16_t d2, d3; uint8_t d4[8]; } GUID;

#define S_OK 0
#define S_FALSE 1
#define E_NOTIMPL ((HRESULT)0x80004001)
#define E_NOINTERFACE ((HRESULT)0x80004002)
#define E_FAIL ((HRESULT)0x80004005)

static const GUID IID_IUnknown = { 0x00000000, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IBindCtx = { 0x0000000e, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IMoniker = { 0x0000000f, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IRunningObjectTable = { 0x00000010, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IEnumMoniker = { 0x00000102, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IStream = { 0x0000000c, 0, 0, { 0xC0, 0, 0, 0, 0, 0, 0, 0x46 } };
static const GUID IID_IErrorInfo = { 0x1cf2b120, 0x547d, 0x101b, { 0x8e, 0x65, 0x08, 0x00, 0x2b, 0x2b, 0xd1, 0x19 } };
static const GUID IID_IObjectDesigner = { 0x50000004, 0, 0x1000, { 0, 0x01, 0, 0, 0x83, 0x6B, 0xD2, 0xD2 } };

static const char *asTypeNames[] = { "TableData", "Table", "Form", "Report", "Dataport", "Codeunit",
	"XMLport", "MenuSuite", "Page" };

/* Every object starts with its vtable; one interface besides IUnknown each. */
typedef struct Obj
{
	void **vtbl;
	int iRefs;
	const GUID *iid;
	void (*destroy)(struct Obj *);
} Obj;

typedef struct { Obj o; unsigned char *ab; uint64_t iSize, iCap, iPos; } Stream;
typedef struct { Obj o; int iPos; } EnumMk;
typedef struct { Obj o; char *sText; } TextObj;   /* moniker: display name; error info: message */
typedef struct { Obj o; char sServer[256], sDatabase[256], sCompany[256], sDbFile[1024]; } Designer;

static __thread Obj *errInfo;

static HRESULT notimpl(void) { return E_NOTIMPL; }

static uint32_t AddRef(Obj *p) { return ++p->iRefs; }

static uint32_t Release(Obj *p)
{
	if (--p->iRefs > 0)
		return p->iRefs;
	if (p->destroy)
		p->destroy(p);
	free(p);
	return 0;
}

static HRESULT QueryInterface(Obj *p, const GUID *iid, void **ppv)
{
	if (memcmp(iid, &IID_IUnknown, sizeof(GUID)) && memcmp(iid, p->iid, sizeof(GUID)))
	{
		*ppv = NULL;
		return E_NOINTERFACE;
	}
	AddRef(p);
	*ppv = p;
	return S_OK;
}

static Obj *NewObj(size_t iSize, void **vtbl, const GUID *iid, void (*destroy)(Obj *))
{
	Obj *p = calloc(1, iSize);
	p->vtbl = vtbl;
	p->iRefs = 1;
	p->iid = iid;
	p->destroy = destroy;
	return p;
}

static void DestroyText(Obj *p) { free(((TextObj *)p)->sText); }

/* UTF-16 copy of an ASCII/UTF-8 string's bytes; with iPrefix, a BSTR as Mono allocates it (byte
   length before the characters). Mono frees both with free(). */
static WCHAR *WideStr(const char *s, int iPrefix)
{
	size_t i, iLen = strlen(s);
	char *pMem = malloc(iPrefix + (iLen + 1) * sizeof(WCHAR));
	WCHAR *w = (WCHAR *)(pMem + iPrefix);
	if (iPrefix)
		*(uint32_t *)pMem = (uint32_t)(iLen * sizeof(WCHAR));
	for (i = 0; i <= iLen; i++)
		w[i] = (unsigned char)s[i];
	return w;
}

/* ---------- error info (GetErrorInfo of oleaut32) ---------- */

static HRESULT ErrGetGuid(TextObj *p, GUID *pGuid) { memset(pGuid, 0, sizeof(GUID)); return S_OK; }
static HRESULT ErrGetDescription(TextObj *p, WCHAR **pbstr) { *pbstr = WideStr(p->sText, 4); return S_OK; }
static HRESULT ErrGetSource(TextObj *p, WCHAR **pbstr) { *pbstr = WideStr("Object Designer", 4); return S_OK; }
static HRESULT ErrGetHelpFile(TextObj *p, WCHAR **pbstr) { *pbstr = NULL; return S_OK; }
static HRESULT ErrGetHelpContext(TextObj *p, uint32_t *pi) { *pi = 0; return S_OK; }
static void *vtErrorInfo[] = { QueryInterface, AddRef, Release, ErrGetGuid, ErrGetSource, ErrGetDescription,
	ErrGetHelpFile, ErrGetHelpContext };

static HRESULT Fail(const char *sMsg, const char *sArg)
{
	TextObj *p = (TextObj *)NewObj(sizeof(TextObj), vtErrorInfo, &IID_IErrorInfo, DestroyText);
	p->sText = malloc(strlen(sMsg) + strlen(sArg) + 1);
	sprintf(p->sText, sMsg, sArg);
	if (errInfo)
		Release(errInfo);
	errInfo = &p->o;
	return E_FAIL;
}

HRESULT GetErrorInfo(uint32_t iReserved, Obj **pp)
{
	*pp = errInfo;
	errInfo = NULL;
	return *pp ? S_OK : S_FALSE;
}

HRESULT SetErrorInfo(uint32_t iReserved, Obj *p)
{
	if (p)
		AddRef(p);
	if (errInfo)
		Release(errInfo);
	errInfo = p;
	return S_OK;
}

/* ---------- memory stream (CreateStreamOnHGlobal) ---------- */

static HRESULT StmRead(Stream *p, void *pv, uint32_t cb, uint32_t *pcbRead)
{
	uint64_t n = p->iPos < p->iSize ? p->iSize - p->iPos : 0;
	if (n > cb)
		n = cb;
	memcpy(pv, p->ab + p->iPos, n);
	p->iPos += n;
	if (pcbRead)
		*pcbRead = (uint32_t)n;
	return S_OK;
}

static HRESULT StmWrite(Stream *p, const void *pv, uint32_t cb, uint32_t *pcbWritten)
{
	if (p->iPos + cb > p->iCap)
	{
		p->iCap = (p->iPos + cb) * 2;
		p->ab = realloc(p->ab, p->iCap);
	}
	memcpy(p->ab + p->iPos, pv, cb);
	p->iPos += cb;
	if (p->iPos > p->iSize)
		p->iSize = p->iPos;
	if (pcbWritten)
		*pcbWritten = cb;
	return S_OK;
}

static HRESULT StmSeek(Stream *p, int64_t iMove, uint32_t iOrigin, uint64_t *piNewPos)
{
	p->iPos = (iOrigin == 0 ? 0 : iOrigin == 1 ? p->iPos : p->iSize) + iMove;
	if (piNewPos)
		*piNewPos = p->iPos;
	return S_OK;
}

/* STATSTG: name pointer, type, then the size at offset 16 on 64-bit. */
static HRESULT StmStat(Stream *p, unsigned char *pStat, uint32_t iFlag)
{
	memset(pStat, 0, 80);
	*(uint32_t *)(pStat + sizeof(void *)) = 2;   /* STGTY_STREAM */
	*(uint64_t *)(pStat + 16) = p->iSize;
	return S_OK;
}

static void DestroyStream(Obj *p) { free(((Stream *)p)->ab); }

static void *vtStream[] = { QueryInterface, AddRef, Release, StmRead, StmWrite, StmSeek, notimpl, notimpl,
	notimpl, notimpl, notimpl, notimpl, StmStat, notimpl };

HRESULT CreateStreamOnHGlobal(void *hGlobal, int bDeleteOnRelease, Obj **pp)
{
	*pp = NewObj(sizeof(Stream), vtStream, &IID_IStream, DestroyStream);
	return S_OK;
}

/* ---------- the object designer ---------- */

typedef HRESULT (*StreamIO)(void *, void *, uint32_t, uint32_t *);

static sqlite3 *OpenDb(Designer *d)
{
	sqlite3 *db = NULL;
	if (sqlite3_open_v2(d->sDbFile, &db, SQLITE_OPEN_READWRITE, NULL) != SQLITE_OK)
	{
		sqlite3_close(db);
		Fail("Cannot open the database file %s", d->sDbFile);
		return NULL;
	}
	sqlite3_busy_timeout(db, 5000);
	return db;
}

/* Brackets a value holding {}; and doubles its ']', as the client's text does. */
static void AppendValue(char *sBuf, const char *sVal)
{
	char *q = sBuf + strlen(sBuf);
	int bWrap = strpbrk(sVal, "{};") != NULL;
	if (bWrap)
		*q++ = '[';
	for (; *sVal; sVal++)
	{
		*q++ = *sVal;
		if (bWrap && *sVal == ']')
			*q++ = ']';
	}
	if (bWrap)
		*q++ = ']';
	*q = 0;
}

static HRESULT ReadObject(Designer *d, int iType, int iId, void **pStream)
{
	sqlite3 *db = OpenDb(d);
	sqlite3_stmt *st;
	char sBuf[1024], sIdName[256];
	const char *pData = sBuf;
	int iLen, iY, iM, iD, iH, iMin, iS;
	HRESULT hr = S_OK;
	if (!db)
		return E_FAIL;
	sqlite3_prepare_v2(db, "SELECT Name, Modified, Date, Time, \"Version List\", \"BLOB Reference\" FROM \"Object\" "
		"WHERE Type = ?1 AND \"Company Name\" = '' AND ID = ?2", -1, &st, NULL);
	sqlite3_bind_int(st, 1, iType);
	sqlite3_bind_int(st, 2, iId);
	if (iType < 1 || iType > 8 || sqlite3_step(st) != SQLITE_ROW)
	{
		sprintf(sIdName, "%d %d", iType, iId);
		hr = Fail("Object %s does not exist.", sIdName);
	}
	else
	{
		iLen = sqlite3_column_bytes(st, 5);
		if (iLen > 7 && memcmp(sqlite3_column_blob(st, 5), "OBJECT ", 7) == 0)
			pData = sqlite3_column_blob(st, 5);
		else
		{
			sprintf(sIdName, "%s %d %s", asTypeNames[iType], iId, (const char *)sqlite3_column_text(st, 0));
			strcpy(sBuf, "OBJECT ");
			AppendValue(sBuf, sIdName);
			strcat(sBuf, "\r\n{\r\n  OBJECT-PROPERTIES\r\n  {\r\n");
			if (sscanf((const char *)sqlite3_column_text(st, 2), "%d-%d-%d", &iY, &iM, &iD) == 3 && iY > 1753)
				sprintf(sBuf + strlen(sBuf), "    Date=%02d.%02d.%02d;\r\n", iD, iM, iY % 100);
			if (sscanf((const char *)sqlite3_column_text(st, 3), "%*d-%*d-%*d %d:%d:%d", &iH, &iMin, &iS) == 3)
				sprintf(sBuf + strlen(sBuf), "    Time=%02d:%02d:%02d;\r\n", iH, iMin, iS);
			if (sqlite3_column_int(st, 1))
				strcat(sBuf, "    Modified=Yes;\r\n");
			strcat(sBuf, "    Version List=");
			AppendValue(sBuf, (const char *)sqlite3_column_text(st, 4));
			strcat(sBuf, ";\r\n  }\r\n}\r\n");
			iLen = strlen(sBuf);
		}
		((StreamIO)((void ***)pStream)[0][4])(pStream, (void *)pData, iLen, NULL);
	}
	sqlite3_finalize(st);
	sqlite3_close(db);
	return hr;
}

/* Removes the brackets the client puts around values holding {}; and undoubles ']'. */
static char *Unwrap(char *s)
{
	size_t n = strlen(s);
	char *p, *q;
	if (n < 2 || s[0] != '[' || s[n - 1] != ']')
		return s;
	s[n - 1] = 0;
	for (p = q = ++s; *p; p++)
	{
		*q++ = *p;
		if (p[0] == ']' && p[1] == ']')
			p++;
	}
	*q = 0;
	return s;
}

/* Returns the value of "sName=" in the OBJECT-PROPERTIES block, without the ';', or NULL. */
static char *GetProp(char **asLines, int iCount, const char *sName)
{
	int i;
	size_t n = strlen(sName);
	for (i = 4; i < iCount && asLines[i][strspn(asLines[i], " \t")] != '}'; i++)
	{
		char *s = asLines[i] + strspn(asLines[i], " \t");
		if (strncmp(s, sName, n) == 0 && s[n] == '=')
		{
			s += n + 1;
			if (*s && s[strlen(s) - 1] == ';')
				s[strlen(s) - 1] = 0;
			return Unwrap(s);
		}
	}
	return NULL;
}

static HRESULT WriteObjects(Designer *d, void *pStream)
{
	char *sText = NULL, *sCopy, *asLines[64], *s, *sName, *sVal, *sModified, *sVersion, sDate[32] = "1753-01-01 00:00:00.000",
		sTime[32] = "1754-01-01 00:00:00.000";
	size_t iLen = 0;
	uint32_t iRead;
	int iCount = 0, iType, iId, iPos = 0, iA, iB, iC;
	sqlite3 *db;
	sqlite3_stmt *st;
	HRESULT hr = S_OK;

	do
	{
		sText = realloc(sText, iLen + 65536 + 1);
		((StreamIO)((void ***)pStream)[0][3])(pStream, sText + iLen, 65536, &iRead);
		iLen += iRead;
	} while (iRead > 0);
	sText[iLen] = 0;

	/* The first lines: header, '{', OBJECT-PROPERTIES, '{', the properties, '}'. */
	sCopy = strdup(sText);
	for (s = strtok(sCopy, "\r\n"); s && iCount < 64; s = strtok(NULL, "\r\n"))
		asLines[iCount++] = s;
	s = iCount > 4 ? asLines[0] + strspn(asLines[0], " \t") : "";
	if (strncmp(s, "OBJECT ", 7) != 0 || strstr(asLines[2], "OBJECT-PROPERTIES") == NULL)
	{
		hr = Fail("The text is not an object definition: %.80s", s);
		goto done;
	}
	s = Unwrap(s + 7);
	for (iType = 1; iType < 9 && !(strncmp(s, asTypeNames[iType], strlen(asTypeNames[iType])) == 0
		&& s[strlen(asTypeNames[iType])] == ' '); iType++);
	if (iType == 9 || sscanf(s + strlen(asTypeNames[iType]), " %d %n", &iId, &iPos) < 1 || iPos == 0)
	{
		hr = Fail("Unknown object type or ID: %.80s", s);
		goto done;
	}
	sName = s + strlen(asTypeNames[iType]) + iPos;

	if ((sVal = GetProp(asLines, iCount, "Date")) && sscanf(sVal, "%d.%d.%d", &iA, &iB, &iC) == 3)
		sprintf(sDate, "%04d-%02d-%02d 00:00:00.000", iC < 100 ? iC + (iC < 50 ? 2000 : 1900) : iC, iB, iA);
	if ((sVal = GetProp(asLines, iCount, "Time")) && sscanf(sVal, "%d:%d:%d", &iA, &iB, &iC) == 3)
		sprintf(sTime, "1754-01-01 %02d:%02d:%02d.000", iA, iB, iC);

	sModified = GetProp(asLines, iCount, "Modified");
	sVersion = GetProp(asLines, iCount, "Version List");
	if (!(db = OpenDb(d)))
	{
		hr = E_FAIL;
		goto done;
	}
	/* The row is updated if it exists, else inserted; an import leaves the object uncompiled. */
	sqlite3_prepare_v2(db, "UPDATE \"Object\" SET Name = ?3, Modified = ?4, Compiled = 0, \"BLOB Reference\" = ?5, "
		"\"BLOB Size\" = ?6, Date = ?7, Time = ?8, \"Version List\" = ?9 "
		"WHERE Type = ?1 AND \"Company Name\" = '' AND ID = ?2", -1, &st, NULL);
	for (iPos = 0; iPos < 2 && hr == S_OK; iPos++)
	{
		sqlite3_bind_int(st, 1, iType);
		sqlite3_bind_int(st, 2, iId);
		sqlite3_bind_text(st, 3, sName, -1, SQLITE_TRANSIENT);
		sqlite3_bind_int(st, 4, sModified && strcmp(sModified, "Yes") == 0);
		sqlite3_bind_blob(st, 5, sText, (int)iLen, SQLITE_TRANSIENT);
		sqlite3_bind_int(st, 6, (int)iLen);
		sqlite3_bind_text(st, 7, sDate, -1, SQLITE_TRANSIENT);
		sqlite3_bind_text(st, 8, sTime, -1, SQLITE_TRANSIENT);
		sqlite3_bind_text(st, 9, sVersion ? sVersion : "", -1, SQLITE_TRANSIENT);
		if (sqlite3_step(st) != SQLITE_DONE)
			hr = Fail("Cannot write the object: %s", sqlite3_errmsg(db));
		else if (iPos == 0 && sqlite3_changes(db) == 0)
		{
			sqlite3_finalize(st);
			sqlite3_prepare_v2(db, "INSERT INTO \"Object\" (Type, \"Company Name\", ID, Name, Modified, Compiled, "
				"\"BLOB Reference\", \"BLOB Size\", \"DBM Table No_\", Date, Time, \"Version List\") "
				"VALUES (?1, '', ?2, ?3, ?4, 0, ?5, ?6, 0, ?7, ?8, ?9)", -1, &st, NULL);
		}
		else
			break;
	}
	sqlite3_finalize(st);
	sqlite3_close(db);
done:
	free(sCopy);
	free(sText);
	return hr;
}

static HRESULT CompileObject(Designer *d, int iType, int iId)
{
	sqlite3 *db = OpenDb(d);
	sqlite3_stmt *st;
	char sIdName[32];
	HRESULT hr = S_OK;
	if (!db)
		return E_FAIL;
	sqlite3_prepare_v2(db, "UPDATE \"Object\" SET Compiled = 1 WHERE Type = ?1 AND \"Company Name\" = '' AND ID = ?2",
		-1, &st, NULL);
	sqlite3_bind_int(st, 1, iType);
	sqlite3_bind_int(st, 2, iId);
	if (sqlite3_step(st) != SQLITE_DONE || sqlite3_changes(db) == 0)
	{
		sprintf(sIdName, "%d %d", iType, iId);
		hr = Fail("Object %s cannot be compiled.", sIdName);
	}
	sqlite3_finalize(st);
	sqlite3_close(db);
	return hr;
}

static HRESULT GetServerName(Designer *d, WCHAR **p) { *p = WideStr(d->sServer, 4); return S_OK; }
static HRESULT GetDatabaseName(Designer *d, WCHAR **p) { *p = WideStr(d->sDatabase, 4); return S_OK; }
static HRESULT GetServerType(Designer *d, int *p) { *p = 1; return S_OK; }   /* SQL Server */
static HRESULT GetVersion(Designer *d, WCHAR **p) { *p = WideStr("stand-in", 4); return S_OK; }
static HRESULT GetCompanyName(Designer *d, WCHAR **p) { *p = WideStr(d->sCompany, 4); return S_OK; }

/* Order of the client's IObjectDesigner vtable. */
static void *vtDesigner[] = { QueryInterface, AddRef, Release, ReadObject, notimpl, WriteObjects, CompileObject,
	notimpl, GetServerName, GetDatabaseName, GetServerType, GetVersion, GetVersion, GetCompanyName };

/* ---------- running object table, its enumerator and moniker, bind context ---------- */

static const char *Env(const char *sName)
{
	const char *s = getenv(sName);
	return s ? s : "";
}

static HRESULT MkGetDisplayName(TextObj *p, void *pbc, void *pmkLeft, WCHAR **ppsz)
{
	*ppsz = WideStr(p->sText, 0);
	return S_OK;
}

static void *vtMoniker[] = { QueryInterface, AddRef, Release, notimpl, notimpl, notimpl, notimpl, notimpl,
	notimpl, notimpl, notimpl, notimpl, notimpl, notimpl, notimpl, notimpl, notimpl, notimpl, notimpl, notimpl,
	MkGetDisplayName, notimpl, notimpl };

/* The one client is listed only while its settings are in the environment. */
static HRESULT EnumNext(EnumMk *p, uint32_t iCelt, Obj **apMk, uint32_t *piFetched)
{
	TextObj *mk;
	int bClient = *Env("NAVCLIENT_SERVER") && *Env("NAVCLIENT_DATABASE") && *Env("NAVCLIENT_DB_FILE");
	if (p->iPos > 0 || iCelt == 0 || !bClient)
	{
		if (piFetched)
			*piFetched = 0;
		return S_FALSE;
	}
	mk = (TextObj *)NewObj(sizeof(TextObj), vtMoniker, &IID_IMoniker, DestroyText);
	mk->sText = malloc(strlen(Env("NAVCLIENT_SERVER")) + strlen(Env("NAVCLIENT_DATABASE")) + 64);
	sprintf(mk->sText, "!navision://client/run?servername=%s&database=%s", Env("NAVCLIENT_SERVER"),
		Env("NAVCLIENT_DATABASE"));
	apMk[0] = &mk->o;
	p->iPos = 1;
	if (piFetched)
		*piFetched = 1;
	return iCelt == 1 ? S_OK : S_FALSE;
}

static HRESULT EnumReset(EnumMk *p) { p->iPos = 0; return S_OK; }

static void *vtEnum[] = { QueryInterface, AddRef, Release, EnumNext, notimpl, EnumReset, notimpl };

static HRESULT RotEnumRunning(Obj *p, Obj **pp)
{
	*pp = NewObj(sizeof(EnumMk), vtEnum, &IID_IEnumMoniker, NULL);
	return S_OK;
}

/* A fresh designer per call, so each caller's runtime wrapper can be released on its own. */
static HRESULT RotGetObject(Obj *p, Obj *pmk, Obj **pp)
{
	Designer *d = (Designer *)NewObj(sizeof(Designer), vtDesigner, &IID_IObjectDesigner, NULL);
	snprintf(d->sServer, sizeof(d->sServer), "%s", Env("NAVCLIENT_SERVER"));
	snprintf(d->sDatabase, sizeof(d->sDatabase), "%s", Env("NAVCLIENT_DATABASE"));
	snprintf(d->sCompany, sizeof(d->sCompany), "%s", Env("NAVCLIENT_COMPANY"));
	snprintf(d->sDbFile, sizeof(d->sDbFile), "%s", Env("NAVCLIENT_DB_FILE"));
	*pp = &d->o;
	return S_OK;
}

static void *vtRot[] = { QueryInterface, AddRef, Release, notimpl, notimpl, notimpl, RotGetObject, notimpl,
	notimpl, RotEnumRunning };

HRESULT GetRunningObjectTable(uint32_t iReserved, Obj **pp)
{
	*pp = NewObj(sizeof(Obj), vtRot, &IID_IRunningObjectTable, NULL);
	return S_OK;
}

static void *vtBindCtx[] = { QueryInterface, AddRef, Release, notimpl, notimpl, notimpl, notimpl, notimpl,
	notimpl, notimpl, notimpl, notimpl, notimpl };

HRESULT CreateBindCtx(uint32_t iReserved, Obj **pp)
{
	*pp = NewObj(sizeof(Obj), vtBindCtx, &IID_IBindCtx, NULL);
	return S_OK;
}
