/*
 * Stand-in for the servo drive and its native library drivew32.dll (a device that can't be had
 * here). Built into libdrivew32.so; Mono loads it for DllImport("drivew32.dll").
 *
 * - Ports offered: env DRIVEW32_PORTS (comma list, default COM1); any other name fails.
 * - Memory: one int per (axis 1..3, parameter 0..255), all zero on connect, or loaded from the
 *   file in env DRIVEW32_MEMORY (lines "axis par value", numbers decimal or 0x.., # comments).
 * - Raw link: written bytes are echoed back; each line ending in \r\n gets the boot loader's
 *   answer (VER, ERASE.., LOAD, :00000001.., other ':' records).
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define AXES 3
#define PARS 256
#define QUEUE 65536

static int connected;
static int memory[AXES + 1][PARS];
static unsigned char queue[QUEUE];
static int q_head, q_tail;
static char line[1024];
static int line_len;

static const char *ports(void)
{
	const char *p = getenv("DRIVEW32_PORTS");
	return (p && *p) ? p : "COM1";
}

/* Copies port name number index into out; 0 = ok, -1 past the end. */
static int port_name(int index, char *out, size_t size)
{
	const char *p = ports();
	while (index-- > 0) {
		p = strchr(p, ',');
		if (!p)
			return -1;
		p++;
	}
	size_t n = strcspn(p, ",");
	if (n >= size)
		n = size - 1;
	memcpy(out, p, n);
	out[n] = 0;
	return 0;
}

static void load_memory(void)
{
	memset(memory, 0, sizeof(memory));
	const char *file = getenv("DRIVEW32_MEMORY");
	FILE *f = file ? fopen(file, "r") : NULL;
	char buf[256];
	if (!f)
		return;
	while (fgets(buf, sizeof(buf), f)) {
		char *hash = strchr(buf, '#');
		char *end;
		if (hash)
			*hash = 0;
		long axis = strtol(buf, &end, 0);
		if (end == buf)
			continue;
		char *next = end;
		long par = strtol(next, &end, 0);
		if (end == next)
			continue;
		next = end;
		long value = strtol(next, &end, 0);
		if (end != next && axis >= 1 && axis <= AXES && par >= 0 && par < PARS)
			memory[axis][par] = (int)value;
	}
	fclose(f);
}

static void put(const char *s, size_t n)
{
	for (size_t i = 0; i < n; i++) {
		queue[q_tail] = (unsigned char)s[i];
		q_tail = (q_tail + 1) % QUEUE;
	}
}

/* The boot loader's answer to one line (without its \r\n). */
static void answer(const char *l)
{
	const char *a = NULL;
	if (strcmp(l, "VER") == 0)
		a = "Version\r\n";
	else if (strncmp(l, "ERASE", 5) == 0)
		a = "OK\r\n";
	else if (strcmp(l, "LOAD") == 0)
		a = "DATA\r\n";
	else if (strncmp(l, ":00000001", 9) == 0)
		a = "END\r\n";
	else if (l[0] == ':')
		a = "EDN\r\n";
	if (a)
		put(a, strlen(a));
}

int ConnectSDO(const char *name)
{
	char p[256];
	for (int i = 0; port_name(i, p, sizeof(p)) == 0; i++) {
		if (name && strcmp(p, name) == 0) {
			load_memory();
			q_head = q_tail = line_len = 0;
			connected = 1;
			return 0;
		}
	}
	return -1;
}

int DisconnectSDO(void)
{
	connected = 0;
	return 0;
}

int ReadSDO(unsigned char par, int *value, unsigned char axis, unsigned char ident, int timeout)
{
	if (!connected)
		return -200;
	if (axis < 1 || axis > AXES)
		return -11000;
	*value = memory[axis][par];
	return 0;
}

int WriteSDO(unsigned char par, int value, unsigned char axis, unsigned char ident, int timeout)
{
	if (!connected)
		return -200;
	if (axis < 1 || axis > AXES)
		return -11000;
	memory[axis][par] = value;
	return 0;
}

int WriteRaw(unsigned char *buf, int size, int timeout)
{
	for (int i = 0; i < size; i++) {
		put((const char *)&buf[i], 1);
		if (line_len < (int)sizeof(line) - 1)
			line[line_len++] = (char)buf[i];
		if (line_len >= 2 && line[line_len - 2] == '\r' && line[line_len - 1] == '\n') {
			line[line_len - 2] = 0;
			answer(line);
			line_len = 0;
		}
	}
	return size;
}

int ReadRaw(unsigned char *buf, int size, int timeout)
{
	int n = 0;
	while (n < size && q_head != q_tail) {
		buf[n++] = queue[q_head];
		q_head = (q_head + 1) % QUEUE;
	}
	return n;
}

int DiscoveryInterface(void)
{
	char p[256];
	int n = 0;
	while (port_name(n, p, sizeof(p)) == 0)
		n++;
	return n;
}

int GetInterfaceName(int index, char *buf)
{
	if (index < 0)
		return -1;
	return port_name(index, buf, 256);
}

int DiscoverySDrive(void)
{
	return connected ? 1 : 0;
}
