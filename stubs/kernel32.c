/*
 * Stand-in for the Windows calls the program makes through Mono, loaded with LD_PRELOAD:
 * - KERNEL32's GetPrivateProfileString / WritePrivateProfileString, which Mono does not
 *   have. Mono maps KERNEL32.DLL to "__Internal", so these two serve iniaccess. Only the
 *   forms that iniaccess calls are served: a section, a key and a value (or default).
 * - fopen taking '\' as a path separator, as Windows does. The program joins its folder
 *   and file names with '\'; MONO_IOMAP=all maps them in managed file calls, and this maps
 *   them where native code opens files (GDI+ saving and loading item pictures, the INI file).
 *   gcc -shared -fPIC -o libkernel32.so kernel32.c -ldl
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

FILE *fopen(const char *path, const char *mode)
{
	static FILE *(*real_fopen)(const char *, const char *);
	char *mapped = strdup(path), *c;
	FILE *f;
	if (!real_fopen)
		real_fopen = (FILE *(*)(const char *, const char *))dlsym(RTLD_NEXT, "fopen");
	for (c = mapped; *c; c++)
		if (*c == '\\')
			*c = '/';
	f = real_fopen(mapped, mode);
	free(mapped);
	return f;
}

/* Reads the whole file; a missing file reads as empty. */
static char *read_all(const char *path)
{
	FILE *f = fopen(path, "rb");
	long n = 0;
	char *buf;
	if (f) {
		fseek(f, 0, SEEK_END);
		n = ftell(f);
		fseek(f, 0, SEEK_SET);
	}
	buf = calloc(n + 1, 1);
	if (f) {
		n = (long)fread(buf, 1, n, f);
		buf[n] = '\0';
		fclose(f);
	}
	return buf;
}

/* Trims blanks and CR in place. */
static char *trim(char *s)
{
	char *e;
	while (*s == ' ' || *s == '\t')
		s++;
	e = s + strlen(s);
	while (e > s && (e[-1] == ' ' || e[-1] == '\t' || e[-1] == '\r'))
		*--e = '\0';
	return s;
}

/* A section header line "[name]": gives the name (trimmed), or NULL. */
static char *section_of(char *line)
{
	char *s = trim(line), *e;
	if (*s != '[' || (e = strchr(s, ']')) == NULL)
		return NULL;
	*e = '\0';
	return trim(s + 1);
}

/* Finds the line that holds "key=..." in section app: returns the offset of its start, and
 * of its end (past the newline) through *end, or -1 when the key is missing. *sec_end gets
 * the end of the section's last line, or -1 when the section is missing. */
static long find_key(const char *text, const char *app, const char *key, long *end, long *sec_end)
{
	long pos = 0, found = -1;
	int in_app = 0;
	*sec_end = -1;
	while (text[pos]) {
		const char *nl = strchr(text + pos, '\n');
		long next = nl ? (long)(nl - text) + 1 : (long)strlen(text);
		char *line = strndup(text + pos, next - pos);
		char *head = strdup(line);
		char *sec = section_of(head);
		char *eq = strchr(line, '=');
		if (sec)
			in_app = strcasecmp(sec, app) == 0;
		else if (in_app && eq && found < 0) {
			*eq = '\0';
			if (strcasecmp(trim(line), key) == 0) {
				found = pos;
				*end = next;
			}
		}
		if (in_app)
			*sec_end = next;
		free(head);
		free(line);
		pos = next;
	}
	return found;
}

unsigned int GetPrivateProfileString(const char *app, const char *key, const char *def,
	char *ret, unsigned int size, const char *file)
{
	char *text = read_all(file);
	long end, sec_end, at = find_key(text, app, key, &end, &sec_end);
	const char *value = def ? def : "";
	char *line = NULL;
	size_t n;
	if (at >= 0) {
		line = strndup(text + at, end - at);
		line[strcspn(line, "\n")] = '\0';
		value = trim(strchr(line, '=') + 1);
	}
	n = strlen(value);
	if (size == 0)
		n = 0;
	else if (n > size - 1)
		n = size - 1;
	if (size > 0) {
		memcpy(ret, value, n);
		ret[n] = '\0';
	}
	free(line);
	free(text);
	return (unsigned int)n;
}

unsigned int WritePrivateProfileString(const char *app, const char *key, const char *value,
	const char *file)
{
	char *text = read_all(file);
	long end, sec_end, at = find_key(text, app, key, &end, &sec_end);
	size_t len = strlen(text);
	FILE *f = fopen(file, "wb");
	if (!f) {
		free(text);
		return 0;
	}
	if (at >= 0) {
		/* the key's line is replaced */
		fwrite(text, 1, at, f);
		fprintf(f, "%s=%s\n", key, value);
		fwrite(text + end, 1, len - end, f);
	} else if (sec_end >= 0) {
		/* a new key goes after the section's last line */
		fwrite(text, 1, sec_end, f);
		if (sec_end > 0 && text[sec_end - 1] != '\n')
			fputc('\n', f);
		fprintf(f, "%s=%s\n", key, value);
		fwrite(text + sec_end, 1, len - sec_end, f);
	} else {
		/* a new section at the end */
		fwrite(text, 1, len, f);
		if (len > 0 && text[len - 1] != '\n')
			fputc('\n', f);
		fprintf(f, "[%s]\n%s=%s\n", app, key, value);
	}
	fclose(f);
	free(text);
	return 1;
}
