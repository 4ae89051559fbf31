/*
 * Stand-in for the Windows C runtime on Linux: the KERNEL32, ucrtbase and VCRUNTIME140 imports
 * that the module calls and that neither libc nor libstdc++ exports, and OpenJPEG's
 * opj_stream_tell, which libopenjp2 keeps internal. CppCliHelpers.dll.config maps the imports
 * here; the build compiles this file into libwincrt.so beside the assembly.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <sys/random.h>

static uintptr_t pointer_secret;

/* The per-process secret that EncodePointer and DecodePointer mix into a pointer. */
__attribute__((constructor)) static void init_pointer_secret(void)
{
	if (getrandom(&pointer_secret, sizeof pointer_secret, 0) != sizeof pointer_secret)
		pointer_secret = (uintptr_t)&pointer_secret;
	pointer_secret |= 1;
}

void *EncodePointer(void *ptr)
{
	return (void *)((uintptr_t)ptr ^ pointer_secret);
}

void *DecodePointer(void *ptr)
{
	return (void *)((uintptr_t)ptr ^ pointer_secret);
}

/* Flushes the streams without ending the process. */
void _cexit(void)
{
	fflush(NULL);
}

static __thread void *current_exception;
static __thread void *current_exception_context;

void **__current_exception(void)
{
	return &current_exception;
}

void **__current_exception_context(void)
{
	return &current_exception_context;
}

void _invalid_parameter_noinfo_noreturn(void)
{
	fputs("Invalid parameter passed to a C runtime function.\n", stderr);
	abort();
}

/* opj_stream_private of OpenJPEG 2.5 on 64-bit keeps its byte offset, an int64, at byte 96. */
int64_t opj_stream_tell(const void *stream)
{
	return *(const int64_t *)((const char *)stream + 96);
}
