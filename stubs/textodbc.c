/*
 * Stand-in for the Windows ODBC driver "Microsoft Text Driver (*.txt; *.csv)", which cannot be had
 * off Windows. A small unixODBC driver, written from what src/UPCDatabase.cs asks of it: a
 * connection string with DBQ=folder (HDR=No: the first line is data, the columns are F1, F2, ...),
 * and the one statement "select * from [FILE]", which reads the CSV file FILE in that folder.
 * Every field comes back as text; an empty field is NULL; a quoted field may hold commas and
 * doubled quotes. The number of columns is the number of fields on the first line.
 * install.sh beside this file builds it and registers it under the Windows driver's name.
 */
#include <sql.h>
#include <sqlext.h>
#include <errno.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct
{
    char state[6];
    char message[600];
} Diag;

typedef struct
{
    Diag diag;
    char folder[1024];
} Connection;

typedef struct
{
    Diag diag;
    Connection *connection;
    FILE *file;
    int columns;
    char **fields;      /* the current row; a NULL entry is an SQL NULL */
    int fieldCount;
    int pending;        /* the first row, read at execute time, is not fetched yet */
    size_t *returned;   /* how much of each field SQLGetData has handed out */
    int *done;
} Statement;

static Diag *diagOf(SQLSMALLINT type, SQLHANDLE handle)
{
    if (handle == NULL)
        return NULL;
    if (type == SQL_HANDLE_DBC)
        return &((Connection *)handle)->diag;
    if (type == SQL_HANDLE_STMT)
        return &((Statement *)handle)->diag;
    return (Diag *)handle;
}

static SQLRETURN fail(Diag *diag, const char *state, const char *message)
{
    snprintf(diag->state, sizeof diag->state, "%s", state);
    snprintf(diag->message, sizeof diag->message, "[textodbc] %s", message);
    return SQL_ERROR;
}

static void freeRow(Statement *stmt)
{
    for (int i = 0; i < stmt->fieldCount; i++)
        free(stmt->fields[i]);
    free(stmt->fields);
    stmt->fields = NULL;
    stmt->fieldCount = 0;
}

/* Reads one CSV record into stmt->fields. Returns 0 at the end of the file. */
static int readRecord(Statement *stmt)
{
    freeRow(stmt);
    int c = getc(stmt->file);
    while (c == '\r' || c == '\n')
        c = getc(stmt->file);
    if (c == EOF)
        return 0;
    size_t length = 0, size = 64;
    char *text = malloc(size);
    int quoted = 0;
    for (;; c = getc(stmt->file))
    {
        int endOfField = c == EOF || (!quoted && (c == ',' || c == '\n'));
        if (endOfField)
        {
            text[length] = '\0';
            stmt->fields = realloc(stmt->fields, sizeof(char *) * (stmt->fieldCount + 1));
            stmt->fields[stmt->fieldCount++] = length == 0 ? NULL : strdup(text);
            length = 0;
            if (c != ',')
                break;
            continue;
        }
        if (c == '"')
        {
            if (quoted)
            {
                int next = getc(stmt->file);
                if (next != '"')
                {
                    quoted = 0;
                    ungetc(next, stmt->file);
                    continue;
                }
            }
            else if (length == 0)
            {
                quoted = 1;
                continue;
            }
        }
        else if (c == '\r' && !quoted)
            continue;
        if (length + 2 > size)
            text = realloc(text, size *= 2);
        text[length++] = (char)c;
    }
    free(text);
    return 1;
}

static void closeResult(Statement *stmt)
{
    freeRow(stmt);
    if (stmt->file != NULL)
        fclose(stmt->file);
    stmt->file = NULL;
    stmt->columns = 0;
    stmt->pending = 0;
}

SQLRETURN SQL_API SQLAllocHandle(SQLSMALLINT type, SQLHANDLE input, SQLHANDLE *output)
{
    if (type == SQL_HANDLE_ENV)
        *output = calloc(1, sizeof(Diag));
    else if (type == SQL_HANDLE_DBC)
        *output = calloc(1, sizeof(Connection));
    else if (type == SQL_HANDLE_STMT)
    {
        Statement *stmt = calloc(1, sizeof(Statement));
        stmt->connection = (Connection *)input;
        *output = stmt;
    }
    else
        return SQL_ERROR;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLFreeHandle(SQLSMALLINT type, SQLHANDLE handle)
{
    if (type == SQL_HANDLE_STMT)
    {
        Statement *stmt = handle;
        closeResult(stmt);
        free(stmt->returned);
        free(stmt->done);
    }
    free(handle);
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLSetEnvAttr(SQLHENV env, SQLINTEGER attribute, SQLPOINTER value, SQLINTEGER length)
{
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLSetConnectAttr(SQLHDBC dbc, SQLINTEGER attribute, SQLPOINTER value, SQLINTEGER length)
{
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLSetStmtAttr(SQLHSTMT stmt, SQLINTEGER attribute, SQLPOINTER value, SQLINTEGER length)
{
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLDriverConnect(SQLHDBC dbc, SQLHWND window, SQLCHAR *in, SQLSMALLINT inLength,
                                   SQLCHAR *out, SQLSMALLINT outMax, SQLSMALLINT *outLength,
                                   SQLUSMALLINT completion)
{
    Connection *connection = dbc;
    size_t length = inLength == SQL_NTS ? strlen((char *)in) : (size_t)inLength;
    char *text = strndup((char *)in, length);
    strcpy(connection->folder, ".");
    for (char *pair = strtok(text, ";"); pair != NULL; pair = strtok(NULL, ";"))
    {
        while (*pair == ' ')
            pair++;
        if (strncasecmp(pair, "DBQ=", 4) == 0)
            snprintf(connection->folder, sizeof connection->folder, "%s", pair + 4);
    }
    free(text);
    if (out != NULL && outMax > 0)
        snprintf((char *)out, outMax, "%.*s", (int)length, (char *)in);
    if (outLength != NULL)
        *outLength = (SQLSMALLINT)length;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetInfo(SQLHDBC dbc, SQLUSMALLINT type, SQLPOINTER value, SQLSMALLINT max,
                             SQLSMALLINT *length)
{
    if (type != SQL_DRIVER_ODBC_VER)
        return fail(&((Connection *)dbc)->diag, "HY096", "Information type not supported");
    if (value != NULL && max > 0)
        snprintf(value, max, "03.00");
    if (length != NULL)
        *length = 5;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLExecDirect(SQLHSTMT handle, SQLCHAR *sql, SQLINTEGER sqlLength)
{
    Statement *stmt = handle;
    char *text = strndup((char *)sql, sqlLength == SQL_NTS ? strlen((char *)sql) : (size_t)sqlLength);
    char name[512], path[1600], message[1800];
    int parsed = sscanf(text, " %*1[sS]%*1[eE]%*1[lL]%*1[eE]%*1[cC]%*1[tT] * %*1[fF]%*1[rR]%*1[oO]%*1[mM] [%511[^]]]", name);
    free(text);
    if (parsed != 1)
        return fail(&stmt->diag, "42000", "Only \"select * from [file]\" is supported");
    closeResult(stmt);
    snprintf(path, sizeof path, "%s/%s", stmt->connection->folder, name);
    stmt->file = fopen(path, "rb");
    if (stmt->file == NULL)
    {
        snprintf(message, sizeof message, "Cannot open file '%s': %s", path, strerror(errno));
        return fail(&stmt->diag, "42S02", message);
    }
    stmt->pending = readRecord(stmt);
    stmt->columns = stmt->fieldCount;
    stmt->returned = realloc(stmt->returned, sizeof(size_t) * (stmt->columns + 1));
    stmt->done = realloc(stmt->done, sizeof(int) * (stmt->columns + 1));
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLNumResultCols(SQLHSTMT handle, SQLSMALLINT *count)
{
    *count = (SQLSMALLINT)((Statement *)handle)->columns;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLColAttribute(SQLHSTMT handle, SQLUSMALLINT column, SQLUSMALLINT field,
                                  SQLPOINTER text, SQLSMALLINT max, SQLSMALLINT *length,
                                  SQLLEN *number)
{
    Statement *stmt = handle;
    if (column < 1 || column > stmt->columns)
        return fail(&stmt->diag, "07009", "Invalid descriptor index");
    if (field != SQL_DESC_CONCISE_TYPE)
        return fail(&stmt->diag, "HY091", "Descriptor field not supported");
    *number = SQL_VARCHAR;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLFetch(SQLHSTMT handle)
{
    Statement *stmt = handle;
    if (stmt->file == NULL)
        return fail(&stmt->diag, "24000", "Invalid cursor state");
    if (stmt->pending)
        stmt->pending = 0;
    else if (!readRecord(stmt))
        return SQL_NO_DATA;
    memset(stmt->returned, 0, sizeof(size_t) * (stmt->columns + 1));
    memset(stmt->done, 0, sizeof(int) * (stmt->columns + 1));
    return SQL_SUCCESS;
}

/* UTF-8 to the driver manager's two-byte SQLWCHAR; a byte that is not UTF-8 is taken as Latin-1. */
static size_t toWide(const unsigned char *s, SQLWCHAR *out)
{
    size_t n = 0;
    while (*s)
    {
        unsigned long c = *s;
        int extra = c >= 0xF0 && c < 0xF8 ? 3 : c >= 0xE0 ? 2 : c >= 0xC0 ? 1 : 0;
        int i = 1;
        for (; extra && i <= extra && (s[i] & 0xC0) == 0x80; i++)
            c = (i == 1 ? c & (0x3F >> extra) : c) << 6 | (s[i] & 0x3F);
        if (i <= extra)
            c = *s, i = 1;
        s += i;
        if (c > 0xFFFF)
        {
            out[n++] = (SQLWCHAR)(0xD800 + ((c - 0x10000) >> 10));
            c = 0xDC00 + ((c - 0x10000) & 0x3FF);
        }
        out[n++] = (SQLWCHAR)c;
    }
    return n * sizeof(SQLWCHAR);
}

SQLRETURN SQL_API SQLGetData(SQLHSTMT handle, SQLUSMALLINT column, SQLSMALLINT type, SQLPOINTER target,
                             SQLLEN max, SQLLEN *indicator)
{
    Statement *stmt = handle;
    if (column < 1 || column > stmt->columns)
        return fail(&stmt->diag, "07009", "Invalid descriptor index");
    const char *value = column <= stmt->fieldCount ? stmt->fields[column - 1] : NULL;
    if (value == NULL)
    {
        *indicator = SQL_NULL_DATA;
        return SQL_SUCCESS;
    }
    if (stmt->done[column])
        return SQL_NO_DATA;
    int wide = type == SQL_C_WCHAR;
    size_t unit = wide ? sizeof(SQLWCHAR) : 1, total = strlen(value);
    char *bytes = (char *)value;
    if (wide)
    {
        bytes = malloc((total + 1) * sizeof(SQLWCHAR));
        total = toWide((const unsigned char *)value, (SQLWCHAR *)bytes);
    }
    size_t from = stmt->returned[column], left = total - from;
    size_t room = max >= (SQLLEN)unit ? ((size_t)max / unit - 1) * unit : 0;
    size_t now = left < room ? left : room;
    if (target != NULL && max >= (SQLLEN)unit)
    {
        memcpy(target, bytes + from, now);
        memset((char *)target + now, 0, unit);
    }
    if (wide)
        free(bytes);
    *indicator = (SQLLEN)left;
    stmt->returned[column] += now;
    if (now < left)
    {
        fail(&stmt->diag, "01004", "String data, right truncated");
        return SQL_SUCCESS_WITH_INFO;
    }
    stmt->done[column] = 1;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLMoreResults(SQLHSTMT handle)
{
    return SQL_NO_DATA;
}

SQLRETURN SQL_API SQLRowCount(SQLHSTMT handle, SQLLEN *count)
{
    *count = -1;
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLFreeStmt(SQLHSTMT handle, SQLUSMALLINT option)
{
    if (option == SQL_DROP)
        return SQLFreeHandle(SQL_HANDLE_STMT, handle);
    if (option == SQL_CLOSE)
        closeResult(handle);
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLGetDiagRec(SQLSMALLINT type, SQLHANDLE handle, SQLSMALLINT record, SQLCHAR *state,
                                SQLINTEGER *native, SQLCHAR *message, SQLSMALLINT max, SQLSMALLINT *length)
{
    Diag *diag = diagOf(type, handle);
    if (diag == NULL || record != 1 || diag->state[0] == '\0')
        return SQL_NO_DATA;
    if (state != NULL)
        memcpy(state, diag->state, 6);
    if (native != NULL)
        *native = 0;
    if (message != NULL && max > 0)
        snprintf((char *)message, max, "%s", diag->message);
    if (length != NULL)
        *length = (SQLSMALLINT)strlen(diag->message);
    return SQL_SUCCESS;
}

/* The driver manager asks how many records there are before it reads them with SQLGetDiagRec. */
SQLRETURN SQL_API SQLGetDiagField(SQLSMALLINT type, SQLHANDLE handle, SQLSMALLINT record, SQLSMALLINT field,
                                  SQLPOINTER value, SQLSMALLINT max, SQLSMALLINT *length)
{
    Diag *diag = diagOf(type, handle);
    if (diag == NULL || record != 0 || field != SQL_DIAG_NUMBER)
        return SQL_NO_DATA;
    *(SQLINTEGER *)value = diag->state[0] != '\0';
    return SQL_SUCCESS;
}

SQLRETURN SQL_API SQLDisconnect(SQLHDBC dbc)
{
    return SQL_SUCCESS;
}
