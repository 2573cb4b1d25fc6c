/* Stand-in for Windows Installer's msi.dll (what Setup calls): database reads go to Debian's libmsi
 * (GNOME msitools), linked by its soname because this library takes the name libmsi.so; the
 * installed-products queries read the list the msiexec stand-in (stubs/msiexec) keeps, a text file
 * named by MSI_PRODUCTS_LIST (default ~/.mono/msi/products.txt), one tab-separated line each:
 * P <ProductCode> <UpgradeCode> <Version> <Language> <ProductName>, and X <PatchCode> <ProductCode> <file>
 * for applied patches. A stand-in .msp is an msi database holding a TargetProduct table (TargetProductCode,
 * TargetVersion, UpdatedVersion, UpgradeCode), read by MsiExtractPatchXMLData. Handles are pointers. */
#define _DEFAULT_SOURCE
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <dirent.h>
#include <sys/stat.h>

/* The few libmsi/GLib entry points used (libmsi-1.0 headers need GLib's development headers). */
typedef struct _LibmsiDatabase LibmsiDatabase;
typedef struct _LibmsiQuery LibmsiQuery;
typedef struct _LibmsiRecord LibmsiRecord;
typedef struct { unsigned domain; int code; char *message; } GError;
extern LibmsiDatabase *libmsi_database_new(const char *path, unsigned flags, const char *persist, GError **error);
extern LibmsiRecord *libmsi_database_get_primary_keys(LibmsiDatabase *db, const char *table, GError **error);
extern LibmsiQuery *libmsi_query_new(LibmsiDatabase *db, const char *query, GError **error);
extern int libmsi_query_execute(LibmsiQuery *query, LibmsiRecord *rec, GError **error);
extern LibmsiRecord *libmsi_query_fetch(LibmsiQuery *query, GError **error);
extern int libmsi_query_close(LibmsiQuery *query, GError **error);
extern int libmsi_record_is_null(const LibmsiRecord *rec, unsigned field);
extern int libmsi_record_get_int(const LibmsiRecord *rec, unsigned field);
extern char *libmsi_record_get_string(const LibmsiRecord *rec, unsigned field);
extern void g_object_unref(void *obj);
extern void g_free(void *mem);
extern void g_clear_error(GError **err);

#define LIBMSI_DB_FLAGS_READONLY 1
#define ERROR_SUCCESS 0
#define ERROR_INVALID_HANDLE 6
#define ERROR_OPEN_FAILED 110
#define ERROR_INVALID_PARAMETER 87
#define ERROR_MORE_DATA 234
#define ERROR_NO_MORE_ITEMS 259
#define ERROR_FUNCTION_FAILED 1627
#define ERROR_BAD_QUERY_SYNTAX 1615
#define ERROR_INVALID_TABLE 1628
#define ERROR_UNKNOWN_PRODUCT 1605
#define ERROR_UNKNOWN_PROPERTY 1608
#define ERROR_PATCH_OPEN_FAILED 1653
#define MSI_NULL_INTEGER ((int)0x80000000)

enum { H_DB = 1, H_VIEW, H_REC };
typedef struct { int kind; void *obj; } Handle;

static Handle *new_handle(int kind, void *obj)
{
	Handle *h = malloc(sizeof *h);
	h->kind = kind;
	h->obj = obj;
	return h;
}

static void *handle_obj(void *h, int kind)
{
	Handle *x = h;
	return (x && x->kind == kind) ? x->obj : NULL;
}

/* Windows paths: backslashes become slashes, and each component is matched ignoring case. */
static void resolve_path(const char *in, char *out, size_t size)
{
	char tmp[4096], *comp, *save = NULL;
	size_t n = 0;
	snprintf(tmp, sizeof tmp, "%s", in);
	for (char *p = tmp; *p; p++)
		if (*p == '\\')
			*p = '/';
	out[0] = 0;
	if (tmp[0] == '/')
		snprintf(out, size, "/");
	for (comp = strtok_r(tmp, "/", &save); comp; comp = strtok_r(NULL, "/", &save)) {
		char cand[4096];
		struct stat st;
		n = strlen(out);
		snprintf(cand, sizeof cand, "%s%s%s", out, (n && out[n - 1] != '/') ? "/" : "", comp);
		if (stat(cand, &st) != 0) {
			DIR *d = opendir(n ? out : ".");
			struct dirent *e;
			while (d && (e = readdir(d)))
				if (strcasecmp(e->d_name, comp) == 0) {
					snprintf(cand, sizeof cand, "%s%s%s", out, (n && out[n - 1] != '/') ? "/" : "", e->d_name);
					break;
				}
			if (d)
				closedir(d);
		}
		snprintf(out, size, "%s", cand);
	}
}

/* Copies Value into a caller's buffer of *Len characters the Windows Installer way. */
static unsigned copy_out(const char *Value, char *Buf, unsigned *Len)
{
	unsigned need = (unsigned)strlen(Value);
	unsigned rc = ERROR_SUCCESS;
	if (Buf && *Len > 0) {
		snprintf(Buf, *Len, "%s", Value);
	}
	if (!Buf || need >= *Len)
		rc = ERROR_MORE_DATA;
	*Len = need;
	return rc;
}

unsigned MsiOpenDatabase(const char *Path, const char *Persist, void **Db)
{
	char real[4096];
	GError *err = NULL;
	LibmsiDatabase *db;
	if (!Path || !Db)
		return ERROR_INVALID_PARAMETER;
	resolve_path(Path, real, sizeof real);
	db = libmsi_database_new(real, LIBMSI_DB_FLAGS_READONLY, NULL, &err);
	if (!db) {
		g_clear_error(&err);
		return ERROR_OPEN_FAILED;
	}
	*Db = new_handle(H_DB, db);
	return ERROR_SUCCESS;
}

unsigned MsiDatabaseOpenView(void *Db, const char *Query, void **View)
{
	GError *err = NULL;
	LibmsiDatabase *db = handle_obj(Db, H_DB);
	LibmsiQuery *q;
	if (!db)
		return ERROR_INVALID_HANDLE;
	q = libmsi_query_new(db, Query, &err);
	if (!q) {
		g_clear_error(&err);
		return ERROR_BAD_QUERY_SYNTAX;
	}
	*View = new_handle(H_VIEW, q);
	return ERROR_SUCCESS;
}

unsigned MsiDatabaseGetPrimaryKeys(void *Db, const char *Table, void **Rec)
{
	GError *err = NULL;
	LibmsiDatabase *db = handle_obj(Db, H_DB);
	LibmsiRecord *r;
	if (!db)
		return ERROR_INVALID_HANDLE;
	r = libmsi_database_get_primary_keys(db, Table, &err);
	if (!r) {
		g_clear_error(&err);
		return ERROR_INVALID_TABLE;
	}
	*Rec = new_handle(H_REC, r);
	return ERROR_SUCCESS;
}

unsigned MsiViewExecute(void *View, void *Rec)
{
	GError *err = NULL;
	LibmsiQuery *q = handle_obj(View, H_VIEW);
	if (!q)
		return ERROR_INVALID_HANDLE;
	if (!libmsi_query_execute(q, handle_obj(Rec, H_REC), &err)) {
		g_clear_error(&err);
		return ERROR_FUNCTION_FAILED;
	}
	return ERROR_SUCCESS;
}

unsigned MsiViewFetch(void *View, void **Rec)
{
	GError *err = NULL;
	LibmsiQuery *q = handle_obj(View, H_VIEW);
	LibmsiRecord *r;
	*Rec = NULL;
	if (!q)
		return ERROR_INVALID_HANDLE;
	r = libmsi_query_fetch(q, &err);
	if (!r) {
		g_clear_error(&err);
		return ERROR_NO_MORE_ITEMS;
	}
	*Rec = new_handle(H_REC, r);
	return ERROR_SUCCESS;
}

unsigned MsiViewClose(void *View)
{
	GError *err = NULL;
	LibmsiQuery *q = handle_obj(View, H_VIEW);
	if (!q)
		return ERROR_INVALID_HANDLE;
	libmsi_query_close(q, &err);
	g_clear_error(&err);
	return ERROR_SUCCESS;
}

unsigned MsiRecordGetString(void *Rec, int Field, char *Buf, int *Len)
{
	LibmsiRecord *r = handle_obj(Rec, H_REC);
	char *s;
	unsigned rc, len;
	if (!r)
		return ERROR_INVALID_HANDLE;
	s = libmsi_record_get_string(r, (unsigned)Field);
	len = (unsigned)*Len;
	rc = copy_out(s ? s : "", Buf, &len);
	*Len = (int)len;
	g_free(s);
	return rc;
}

int MsiRecordGetInteger(void *Rec, int Field)
{
	LibmsiRecord *r = handle_obj(Rec, H_REC);
	if (!r || libmsi_record_is_null(r, (unsigned)Field))
		return MSI_NULL_INTEGER;
	return libmsi_record_get_int(r, (unsigned)Field);
}

unsigned MsiCloseHandle(void *Any)
{
	Handle *h = Any;
	if (!h)
		return ERROR_SUCCESS;
	if (h->kind < H_DB || h->kind > H_REC)
		return ERROR_INVALID_HANDLE;
	g_object_unref(h->obj);
	h->kind = 0;
	free(h);
	return ERROR_SUCCESS;
}

/* The installed-products list: field Idx (0 based, tab separated) of the Nth line of kind Kind
 * whose field MatchField equals Match (or any line when Match is NULL). */
static int list_lookup(char Kind, int MatchField, const char *Match, unsigned Nth, int Idx, char *Out, size_t Size)
{
	char path[4096], line[4096];
	const char *env = getenv("MSI_PRODUCTS_LIST");
	FILE *f;
	int found = 0;
	if (env && *env)
		snprintf(path, sizeof path, "%s", env);
	else
		snprintf(path, sizeof path, "%s/.mono/msi/products.txt", getenv("HOME") ? getenv("HOME") : ".");
	f = fopen(path, "r");
	if (!f)
		return 0;
	while (!found && fgets(line, sizeof line, f)) {
		char *fields[8] = { 0 }, *rest = line, *p;
		int n = 0;
		line[strcspn(line, "\r\n")] = 0;
		while (n < 8 && (p = strsep(&rest, "\t")))
			fields[n++] = p;
		if (n < 2 || fields[0][0] != Kind)
			continue;
		if (Match && (MatchField >= n || strcasecmp(fields[MatchField], Match) != 0))
			continue;
		if (Nth-- > 0)
			continue;
		snprintf(Out, Size, "%s", Idx < n ? fields[Idx] : "");
		found = 1;
	}
	fclose(f);
	return found;
}

unsigned MsiEnumProducts(unsigned Index, char *Buf)
{
	char code[64];
	if (!Buf)
		return ERROR_INVALID_PARAMETER;
	if (!list_lookup('P', 0, NULL, Index, 1, code, sizeof code))
		return ERROR_NO_MORE_ITEMS;
	snprintf(Buf, 39, "%.38s", code);
	return ERROR_SUCCESS;
}

unsigned MsiEnumRelatedProducts(const char *UpgradeCode, unsigned Reserved, unsigned Index, char *Buf)
{
	char code[64];
	if (!UpgradeCode || strlen(UpgradeCode) != 38 || UpgradeCode[0] != '{' || Reserved != 0 || !Buf)
		return ERROR_INVALID_PARAMETER;
	if (!list_lookup('P', 2, UpgradeCode, Index, 1, code, sizeof code))
		return ERROR_NO_MORE_ITEMS;
	snprintf(Buf, 39, "%.38s", code);
	return ERROR_SUCCESS;
}

unsigned MsiGetProductInfo(const char *Product, const char *Property, char *Buf, unsigned *Len)
{
	char value[1024];
	int idx;
	if (!Product || !Property || strlen(Product) != 38 || Product[0] != '{')
		return ERROR_INVALID_PARAMETER;
	if (strcmp(Property, "VersionString") == 0)
		idx = 3;
	else if (strcmp(Property, "Language") == 0)
		idx = 4;
	else if (strcmp(Property, "InstalledProductName") == 0 || strcmp(Property, "ProductName") == 0)
		idx = 5;
	else
		return ERROR_UNKNOWN_PROPERTY;
	if (!list_lookup('P', 1, Product, 0, idx, value, sizeof value))
		return ERROR_UNKNOWN_PRODUCT;
	return copy_out(value, Buf, Len);
}

/* Appends S to a growing string, escaping XML text. */
static void xml_add(char **Xml, size_t *Size, const char *S, int Escape)
{
	for (; *S; S++) {
		const char *piece = NULL;
		char one[2] = { *S, 0 };
		if (Escape && *S == '<') piece = "&lt;";
		else if (Escape && *S == '>') piece = "&gt;";
		else if (Escape && *S == '&') piece = "&amp;";
		else piece = one;
		size_t have = *Xml ? strlen(*Xml) : 0, add = strlen(piece);
		if (have + add + 1 > *Size) {
			*Size = (have + add + 1) * 2;
			*Xml = realloc(*Xml, *Size);
			(*Xml)[have] = 0;
		}
		strcat(*Xml, piece);
	}
}

/* Describes the patch's targets in the patch applicability schema: one TargetProduct element a row of
 * the patch database's TargetProduct table. */
unsigned MsiExtractPatchXMLData(const char *PatchPath, int Reserved, char *Buf, int *Len)
{
	static const char *tags[] = { "TargetProductCode", "TargetVersion", "UpdatedVersion", "UpgradeCode" };
	char real[4096];
	GError *err = NULL;
	LibmsiDatabase *db;
	LibmsiQuery *q;
	LibmsiRecord *r;
	char *xml = NULL;
	size_t size = 0;
	unsigned rc, len;
	if (!PatchPath || Reserved != 0 || !Len)
		return ERROR_INVALID_PARAMETER;
	resolve_path(PatchPath, real, sizeof real);
	db = libmsi_database_new(real, LIBMSI_DB_FLAGS_READONLY, NULL, &err);
	if (!db) {
		g_clear_error(&err);
		return ERROR_PATCH_OPEN_FAILED;
	}
	q = libmsi_query_new(db, "SELECT `TargetProductCode`, `TargetVersion`, `UpdatedVersion`, `UpgradeCode` FROM `TargetProduct`", &err);
	if (!q || !libmsi_query_execute(q, NULL, &err)) {
		g_clear_error(&err);
		if (q)
			g_object_unref(q);
		g_object_unref(db);
		return ERROR_PATCH_OPEN_FAILED;
	}
	xml_add(&xml, &size, "<MsiPatch xmlns=\"http://www.microsoft.com/msi/patch_applicability.xsd\" SchemaVersion=\"1.0.0.0\">", 0);
	while ((r = libmsi_query_fetch(q, &err))) {
		xml_add(&xml, &size, "<TargetProduct>", 0);
		for (int i = 0; i < 4; i++) {
			char *s = libmsi_record_get_string(r, (unsigned)i + 1);
			if (s && *s) {
				xml_add(&xml, &size, "<", 0); xml_add(&xml, &size, tags[i], 0); xml_add(&xml, &size, ">", 0);
				xml_add(&xml, &size, s, 1);
				xml_add(&xml, &size, "</", 0); xml_add(&xml, &size, tags[i], 0); xml_add(&xml, &size, ">", 0);
			}
			g_free(s);
		}
		xml_add(&xml, &size, "</TargetProduct>", 0);
		g_object_unref(r);
	}
	g_clear_error(&err);
	xml_add(&xml, &size, "</MsiPatch>", 0);
	libmsi_query_close(q, NULL);
	g_object_unref(q);
	g_object_unref(db);
	len = (unsigned)*Len;
	rc = copy_out(xml, Buf, &len);
	*Len = (int)len;
	free(xml);
	return rc;
}
