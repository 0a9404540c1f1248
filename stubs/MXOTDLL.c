/*
 * Stand-in for the Mentalix OneTouch fingerprint reader and its SDK, MXOTDLL.dll:
 * only the functions that FingerPrintReader calls. The sensor is the image file
 * named by the environment variable MXOT_SENSOR: 256 x 304 grey bytes, top row first.
 */
#include <stdio.h>
#include <stdlib.h>

#define W 256
#define H 304
#define SIZE (W * H)

static int open_;
static char path[4096];

static FILE *sensor(void)
{
	return open_ ? fopen(path, "rb") : NULL;
}

static void put(unsigned char *p, unsigned v, int n)
{
	for (; n > 0; n--, v >>= 8)
		*p++ = v & 255;
}

int MXInitDev(int hwndPreview)
{
	const char *p = getenv("MXOT_SENSOR");
	if (!p)
		return 0;
	snprintf(path, sizeof path, "%s", p);
	return open_ = 1;
}

int MXReleaseDev(void)
{
	int was = open_;
	open_ = 0;
	return was;
}

int MXLampOnOff(int nLamp, int bOn)
{
	if (!open_ || (nLamp != 0 && nLamp != 1))
		return 0;
	fprintf(stderr, "lamp %d %s\n", nLamp, bOn ? "on" : "off");
	return 1;
}

int MXIsFingerOn(void)
{
	FILE *f = sensor();
	if (f)
		fclose(f);
	return f != NULL;
}

int MXReadFingerFromSensor(unsigned char *buf)
{
	FILE *f = sensor();
	size_t n = f ? fread(buf, 1, SIZE, f) : 0;
	if (f)
		fclose(f);
	return n == SIZE;
}

/* Writes an 8-bit BMP with a grey palette, bottom row first. */
int MXSaveFingerToFile(const unsigned char *buf, const char *name)
{
	unsigned char head[14 + 40 + 1024] = { 'B', 'M' };
	FILE *f = fopen(name, "wb");
	int i, ok;
	if (!f)
		return 0;
	put(head + 2, sizeof head + SIZE, 4);
	put(head + 10, sizeof head, 4);
	put(head + 14, 40, 4);
	put(head + 18, W, 4);
	put(head + 22, H, 4);
	put(head + 26, 1, 2);
	put(head + 28, 8, 2);
	put(head + 46, 256, 4);
	for (i = 0; i < 256; i++)
		put(head + 54 + 4 * i, i * 0x010101u, 4);
	ok = fwrite(head, sizeof head, 1, f) == 1;
	for (i = H - 1; i >= 0; i--)
		ok &= fwrite(buf + i * W, W, 1, f) == 1;
	return (fclose(f) == 0) & ok;
}

/* The feature: the grey at the centre of each cell of a 16 x 16 grid; 0 on success. */
int MXExtract(const unsigned char *finger, unsigned char *feature)
{
	int i;
	for (i = 1; i < SIZE && finger[i] == finger[0]; i++)
		;
	if (i == SIZE)
		return 1;
	for (i = 0; i < 256; i++)
		feature[i] = finger[(i / 16 * H / 16 + H / 32) * W + i % 16 * W / 16 + W / 32];
	return 0;
}

/* Same finger when the mean absolute difference of the features is at most 16. */
int MXIdentify(const unsigned char *src, const unsigned char *des)
{
	int i, sum = 0;
	for (i = 0; i < 256; i++)
		sum += abs(src[i] - des[i]);
	return sum <= 16 * 256;
}
