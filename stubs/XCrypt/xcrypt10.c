/* Stand-in for XCrypt10.ocx, the native signing library the client calls by P/Invoke (FormCrypto). The real one
 * fronts a certificate store and a crypto provider (a device), which can't be had here. This one holds one
 * certificate and signs with its own code: the signature is a hash of the certificate id and the data (or the
 * file's bytes), so different data give different signatures; an empty result is the failure the caller checks.
 * Strings come in and go out as UTF-8 char*; a returned string is malloc'ed, Mono frees it after copying. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define STUB_CERT_ID "XCRYPT-STUB-0001"

static char *copy_string(const char *s)
{
    char *r = malloc(strlen(s) + 1);
    if (r)
        strcpy(r, s);
    return r;
}

/* FNV-1a, 64 bits, continued from h over n bytes */
static unsigned long long fnv1a(unsigned long long h, const unsigned char *p, size_t n)
{
    while (n--) {
        h ^= *p++;
        h *= 1099511628211ULL;
    }
    return h;
}

/* the hash's bits spread over the whole word (the 64-bit finaliser of MurmurHash3) */
static unsigned long long mix(unsigned long long h)
{
    h ^= h >> 33;
    h *= 0xff51afd7ed558ccdULL;
    h ^= h >> 33;
    h *= 0xc4ceb9fe1a85ec53ULL;
    return h ^ (h >> 33);
}

/* "<cert id>:<two 64-bit hashes of cert id, a zero byte and the data, in hex>" */
static char *make_signature(const char *cert, const unsigned char *data, size_t n)
{
    unsigned long long h1 = 14695981039346656037ULL, h2 = 0x9e3779b97f4a7c15ULL;
    char *r;
    h1 = fnv1a(fnv1a(h1, (const unsigned char *)cert, strlen(cert) + 1), data, n);
    h2 = fnv1a(fnv1a(h2, data, n), (const unsigned char *)cert, strlen(cert) + 1);
    r = malloc(strlen(cert) + 34);
    if (r)
        sprintf(r, "%s:%016llx%016llx", cert, mix(h1), mix(h2));
    return r;
}

/* The certificate the user picks: the store holds one (SignerName, a filter, is not needed for it) */
char *SelectCertificate(const char *SignerName)
{
    (void)SignerName;
    return copy_string(STUB_CERT_ID);
}

/* Signature of a text with the certificate whose id is given as Password; no certificate, no signature */
char *CPGetSignature(const char *Data, const char *Password, int Provider)
{
    (void)Provider;
    if (Data == NULL || Password == NULL || *Password == '\0')
        return copy_string("");
    return make_signature(Password, (const unsigned char *)Data, strlen(Data));
}

/* Signature of the bytes a file:/// address points at; an unreadable file gives an empty result */
char *CalcURL(const char *url, const char *signerName)
{
    const char *prefix = "file:///";
    char *path, *p;
    unsigned char *buf = NULL;
    size_t n = 0, cap = 0, got;
    FILE *f;
    char *r;

    if (url == NULL || signerName == NULL || *signerName == '\0' || strncmp(url, prefix, strlen(prefix)) != 0)
        return copy_string("");
    url += strlen(prefix);
    path = malloc(strlen(url) + 2);
    if (path == NULL)
        return copy_string("");
    sprintf(path, "%s%s", *url == '/' ? "" : "/", url);
    for (p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    f = fopen(path, "rb");
    free(path);
    if (f == NULL)
        return copy_string("");
    do {
        if (n == cap) {
            unsigned char *grown = realloc(buf, cap = cap ? cap * 2 : 65536);
            if (grown == NULL) {
                free(buf);
                fclose(f);
                return copy_string("");
            }
            buf = grown;
        }
        got = fread(buf + n, 1, cap - n, f);
        n += got;
    } while (got > 0);
    fclose(f);
    r = make_signature(signerName, buf, n);
    free(buf);
    return r;
}
