/*
 * Stand-in for Windows CE's core library (coredll.dll), which cannot be had off the device.
 * It holds only the six functions that src/Elrevia.VclCF/Units/Windows.cs imports.
 * The build compiles it with gcc into libcoredll.so beside the executable, where Mono finds it
 * for "coredll.dll".
 */
#define _GNU_SOURCE
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <unistd.h>
#include <sys/mman.h>

#define HEADER 16
#define LIMIT 0x80000000UL /* a Windows CE process is 32-bit: memory handed out lies below 2 GiB */

/* VirtualAlloc: fresh zeroed pages below 2 GiB; the size is kept in front of them for VirtualFree. */
void *VirtualAlloc(void *address, uint32_t size, uint32_t type, uint32_t protect)
{
	size_t length = (size_t)size + HEADER;
	uintptr_t hint;
	(void)address; (void)type; (void)protect;
	for (hint = 0x10000000UL; hint + length < LIMIT; hint += 0x1000000UL) {
		char *block = mmap((void *)hint, length, PROT_READ | PROT_WRITE, MAP_PRIVATE | MAP_ANONYMOUS, -1, 0);
		if (block == MAP_FAILED)
			return NULL;
		if ((uintptr_t)block + length <= LIMIT) {
			*(size_t *)block = length;
			return block + HEADER;
		}
		munmap(block, length);
	}
	return NULL;
}

/* VirtualFree: releases what VirtualAlloc handed out (MEM_RELEASE); TRUE on success. */
int32_t VirtualFree(void *address, uint32_t size, uint32_t type)
{
	char *block = (char *)address - HEADER;
	(void)size; (void)type;
	if (address == NULL)
		return 0;
	return munmap(block, *(size_t *)block) == 0;
}

/* GetVersionEx: no Windows version to report here, so it answers that it failed. */
int32_t GetVersionEx(void *info)
{
	(void)info;
	return 0;
}

/* GetSystemMetrics: a western-language device, neither DBCS (42) nor Middle-East (74) enabled. */
int32_t GetSystemMetrics(int32_t index)
{
	(void)index;
	return 0;
}

/* MessageBeep: sounds the terminal bell. */
int32_t MessageBeep(uint32_t type)
{
	(void)type;
	return write(STDERR_FILENO, "\a", 1) == 1;
}

/* FormatMessage: writes the error's number as its message; returns the characters written. */
uint32_t FormatMessage(uint32_t flags, void *source, uint32_t id, uint32_t language, char *buffer, uint32_t size, void *arguments)
{
	int written;
	(void)flags; (void)source; (void)language; (void)arguments;
	if (buffer == NULL || size == 0)
		return 0;
	written = snprintf(buffer, size, "%u", id);
	return written < 0 ? 0 : ((uint32_t)written < size ? (uint32_t)written : size - 1);
}
