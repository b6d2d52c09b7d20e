/*
 * Stand-in for the Pocket PC host: ONE native library that serves the entry points of the
 * device's DLLs (coredll.dll, aygshell.dll, SubClassHelper.dll, ...). The build places it
 * beside the assemblies under each name they import (lib<name>.so). Each export forwards its
 * arguments to the static C# method of the same name in PlusDraw.Host.dll (lying beside this
 * library), class PlusDraw.Host.<Class>, through Mono's embedding API.
 *
 * To add an export: one EXPORT line below, then the C# method with the same argument count.
 *   EXPORT(return kind, C# class, entry point, argument kinds...)
 *   argument kinds: P pointer or handle (C# IntPtr), I int/uint/BOOL (int), S short, B byte
 *   return kinds:   V void, I int, P IntPtr
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <string.h>
#include <mono/metadata/appdomain.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/class.h>
#include <mono/metadata/object.h>
#include <mono/metadata/threads.h>

typedef void V_T;
typedef int32_t I_T;
typedef void *P_T;
typedef int16_t S_T;
typedef uint8_t B_T;

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* Calls PlusDraw.Host.<cls>.<name>(args) in the caller's domain; the method is looked up once. */
static MonoObject *invoke(MonoMethod **cache, const char *cls, const char *name, void **args, int n)
{
	static MonoDomain *domain;
	static MonoImage *image;
	MonoDomain *d = mono_domain_get();
	MonoObject *exc = NULL, *ret;
	if (!d)
		mono_thread_attach(d = mono_get_root_domain());
	pthread_mutex_lock(&lock);
	if (d != domain) {
		Dl_info info;
		char path[4096], *slash;
		dladdr((void *)invoke, &info);
		snprintf(path, sizeof path - 32, "%s", info.dli_fname);
		slash = strrchr(path, '/');
		strcpy(slash ? slash + 1 : path, "PlusDraw.Host.dll");
		MonoAssembly *a = mono_domain_assembly_open(d, path);
		image = a ? mono_assembly_get_image(a) : NULL;
		domain = image ? d : NULL;
		if (!image)
			fprintf(stderr, "PlusDraw.Host: cannot load %s\n", path);
	}
	if (image && !*cache) {
		MonoClass *k = mono_class_from_name(image, "PlusDraw.Host", cls);
		*cache = k ? mono_class_get_method_from_name(k, name, n) : NULL;
		if (!*cache)
			fprintf(stderr, "PlusDraw.Host: no method %s.%s with %d arguments\n", cls, name, n);
	}
	pthread_mutex_unlock(&lock);
	if (!*cache)
		return NULL;
	ret = mono_runtime_invoke(*cache, NULL, args, &exc);
	if (exc) {
		MonoObject *e2 = NULL;
		MonoString *s = mono_object_to_string(exc, &e2);
		char *text = s && !e2 ? mono_string_to_utf8(s) : NULL;
		fprintf(stderr, "PlusDraw.Host: %s.%s threw %s\n", cls, name, text ? text : "an exception");
		mono_free(text);
		return NULL;
	}
	return ret;
}

static void ret_V(MonoObject *o) { (void)o; }
static int32_t ret_I(MonoObject *o) { return o ? *(int32_t *)mono_object_unbox(o) : 0; }
static void *ret_P(MonoObject *o) { return o ? *(void **)mono_object_unbox(o) : NULL; }

#define OUT __attribute__((visibility("default")))
#define BODY(R, C, N, n, ...) { static MonoMethod *m; void *v[] = { 0, __VA_ARGS__ }; \
	return ret_##R(invoke(&m, #C, #N, v + 1, n)); }
#define D0(R, C, N) OUT R##_T N(void) BODY(R, C, N, 0)
#define D1(R, C, N, t1) OUT R##_T N(t1##_T a) BODY(R, C, N, 1, &a)
#define D2(R, C, N, t1, t2) OUT R##_T N(t1##_T a, t2##_T b) BODY(R, C, N, 2, &a, &b)
#define D3(R, C, N, t1, t2, t3) OUT R##_T N(t1##_T a, t2##_T b, t3##_T c) BODY(R, C, N, 3, &a, &b, &c)
#define D4(R, C, N, t1, t2, t3, t4) OUT R##_T N(t1##_T a, t2##_T b, t3##_T c, t4##_T d) \
	BODY(R, C, N, 4, &a, &b, &c, &d)
#define D5(R, C, N, t1, t2, t3, t4, t5) OUT R##_T N(t1##_T a, t2##_T b, t3##_T c, t4##_T d, t5##_T e) \
	BODY(R, C, N, 5, &a, &b, &c, &d, &e)
#define D6(R, C, N, t1, t2, t3, t4, t5, t6) OUT R##_T N(t1##_T a, t2##_T b, t3##_T c, t4##_T d, \
	t5##_T e, t6##_T f) BODY(R, C, N, 6, &a, &b, &c, &d, &e, &f)
#define D7(R, C, N, t1, t2, t3, t4, t5, t6, t7) OUT R##_T N(t1##_T a, t2##_T b, t3##_T c, t4##_T d, \
	t5##_T e, t6##_T f, t7##_T g) BODY(R, C, N, 7, &a, &b, &c, &d, &e, &f, &g)
#define D8(R, C, N, t1, t2, t3, t4, t5, t6, t7, t8) OUT R##_T N(t1##_T a, t2##_T b, t3##_T c, \
	t4##_T d, t5##_T e, t6##_T f, t7##_T g, t8##_T h) BODY(R, C, N, 8, &a, &b, &c, &d, &e, &f, &g, &h)
#define D9(R, C, N, t1, t2, t3, t4, t5, t6, t7, t8, t9) OUT R##_T N(t1##_T a, t2##_T b, t3##_T c, \
	t4##_T d, t5##_T e, t6##_T f, t7##_T g, t8##_T h, t9##_T i) \
	BODY(R, C, N, 9, &a, &b, &c, &d, &e, &f, &g, &h, &i)
#define D10(R, C, N, t1, t2, t3, t4, t5, t6, t7, t8, t9, t10) OUT R##_T N(t1##_T a, t2##_T b, \
	t3##_T c, t4##_T d, t5##_T e, t6##_T f, t7##_T g, t8##_T h, t9##_T i, t10##_T j) \
	BODY(R, C, N, 10, &a, &b, &c, &d, &e, &f, &g, &h, &i, &j)
#define D11(R, C, N, t1, t2, t3, t4, t5, t6, t7, t8, t9, t10, t11) OUT R##_T N(t1##_T a, t2##_T b, \
	t3##_T c, t4##_T d, t5##_T e, t6##_T f, t7##_T g, t8##_T h, t9##_T i, t10##_T j, t11##_T k) \
	BODY(R, C, N, 11, &a, &b, &c, &d, &e, &f, &g, &h, &i, &j, &k)
#define D12(R, C, N, t1, t2, t3, t4, t5, t6, t7, t8, t9, t10, t11, t12) OUT R##_T N(t1##_T a, \
	t2##_T b, t3##_T c, t4##_T d, t5##_T e, t6##_T f, t7##_T g, t8##_T h, t9##_T i, t10##_T j, \
	t11##_T k, t12##_T l) BODY(R, C, N, 12, &a, &b, &c, &d, &e, &f, &g, &h, &i, &j, &k, &l)
#define NARGS(...) NARGS_(_, ##__VA_ARGS__, 12, 11, 10, 9, 8, 7, 6, 5, 4, 3, 2, 1, 0)
#define NARGS_(_, a, b, c, d, e, f, g, h, i, j, k, l, n, ...) n
#define PICK(n) D##n
#define DEF(n) PICK(n)
#define EXPORT(R, C, N, ...) DEF(NARGS(__VA_ARGS__))(R, C, N, ##__VA_ARGS__)

/* coredll.dll: windows */
EXPORT(I, CoreDll, IsWindow, P)
EXPORT(I, CoreDll, DestroyWindow, P)
EXPORT(P, CoreDll, SetParent, P, P)
EXPORT(I, CoreDll, MoveWindow, P, I, I, I, I, I)
EXPORT(P, CoreDll, FindWindowW, P, P)
EXPORT(P, CoreDll, GetWindow, P, I)
EXPORT(I, CoreDll, GetWindowTextW, P, P, I)
EXPORT(I, CoreDll, SetForegroundWindow, P)
EXPORT(I, CoreDll, SendMessageW, P, I, I, P)
/* coredll.dll: GDI */
EXPORT(P, CoreDll, GetDC, P)
EXPORT(I, CoreDll, ReleaseDC, P, P)
EXPORT(P, CoreDll, CreateCompatibleDC, P)
EXPORT(P, CoreDll, CreateCompatibleBitmap, P, I, I)
EXPORT(I, CoreDll, DeleteDC, P)
EXPORT(P, CoreDll, SelectObject, P, P)
EXPORT(I, CoreDll, DeleteObject, P)
EXPORT(P, CoreDll, GetStockObject, I)
EXPORT(I, CoreDll, GetObjectW, P, I, P)
EXPORT(I, CoreDll, SetBkMode, P, I)
EXPORT(I, CoreDll, SetTextColor, P, I)
EXPORT(P, CoreDll, CreatePenIndirect, P)
EXPORT(P, CoreDll, CreateSolidBrush, I)
EXPORT(P, CoreDll, CreateFontIndirectW, P)
EXPORT(I, CoreDll, GetDeviceCaps, P, I)
EXPORT(I, CoreDll, PatBlt, P, I, I, I, I, I)
EXPORT(I, CoreDll, BitBlt, P, I, I, I, I, P, I, I, I)
EXPORT(I, CoreDll, Polyline, P, P, I)
EXPORT(I, CoreDll, Polygon, P, P, I)
EXPORT(I, CoreDll, ExtTextOutW, P, I, I, I, P, P, I, P)
EXPORT(I, CoreDll, GetTextExtentPoint32W, P, P, I, P)
EXPORT(P, CoreDll, CreateRectRgn, I, I, I, I)
EXPORT(I, CoreDll, SelectClipRgn, P, P)
EXPORT(I, CoreDll, IntersectClipRect, P, I, I, I, I)
EXPORT(I, CoreDll, GetDIBits, P, P, I, I, P, P, I)
/* coredll.dll: registry, shell, keys, cursor */
EXPORT(I, CoreDll, RegOpenKeyExW, P, P, I, I, P)
EXPORT(I, CoreDll, RegCloseKey, P)
EXPORT(I, CoreDll, RegQueryValueExW, P, P, P, P, P, P)
EXPORT(I, CoreDll, SHGetSpecialFolderPath, P, P, I, I)
EXPORT(I, CoreDll, GetKeyState, I)
EXPORT(P, CoreDll, LoadCursorW, P, I)
EXPORT(I, CoreDll, DestroyCursor, P)
EXPORT(P, CoreDll, CopyCursor, P)
EXPORT(P, CoreDll, SetCursor, P)
EXPORT(I, CoreDll, ShowCursor, I)
EXPORT(I, CoreDll, GetCursorPos, P)
EXPORT(I, CoreDll, SetCursorPos, I, I)
EXPORT(P, CoreDll, LoadImageW, P, P, I, I, I, I)

/* DocList.dll */
EXPORT(P, DocList, DocList_Create, P)

/* aygshell.dll */
EXPORT(I, Aygshell, SHInitDialog, P)

/* PXLFormatter.dll */
EXPORT(V, PXLFormatter, CreatePXLFormatter, P)
EXPORT(V, PXLFormatter, DestroyPXLFormatter, P)
EXPORT(V, PXLFormatter, SetDefaultPXLFormatter, P)
EXPORT(V, PXLFormatter, SetDefaultPXLFormatterSheet, P)
EXPORT(I, PXLFormatter, AddWordWrapFormat, P)
EXPORT(V, PXLFormatter, Write, P, P)
EXPORT(V, PXLFormatter, AddSheet, P, P, P)
EXPORT(V, PXLFormatter, AddRowInfo, P, S, S)
EXPORT(V, PXLFormatter, AddNumericCell, P, P, S, B)
EXPORT(V, PXLFormatter, AddNumericCellFormatted, P, P, S, B, S)
EXPORT(V, PXLFormatter, AddLabelCell, P, P, S, B)
EXPORT(V, PXLFormatter, AddLabelCellFormatted, P, P, S, B, S)

/* SubClassHelper.dll */
EXPORT(V, SubClassHelper, ax_CF_SubClassHelper_Create, P, P, P)
EXPORT(V, SubClassHelper, ax_CF_SubClassHelper_Destroy, P)
EXPORT(P, SubClassHelper, ax_CF_SubClassHelper_CallSubClass, P, P, I, P, P)

/* DistoSDK.dll: the laser meter over a serial port */
EXPORT(I, DistoSDK, OpenConnectionW, P, P)
EXPORT(I, DistoSDK, CloseConnection, P)
EXPORT(I, DistoSDK, SendCommandW, P, P, P, I)
EXPORT(I, DistoSDK, GetNextResponseW, P, P)
EXPORT(V, DistoSDK, FreeResponseW, P)
EXPORT(I, DistoSDK, GetResponseAsErrorW, P, P, P)
EXPORT(I, DistoSDK, GetResponseDataCountW, P, P)
EXPORT(I, DistoSDK, GetResponseDataW, P, P, I, P)
EXPORT(I, DistoSDK, GetResponseDataAsFloatW, P, P)
EXPORT(I, DistoSDK, GetResponseDataAsLongW, P, P)
EXPORT(I, DistoSDK, GetResponseDataAs2LongsW, P, P, P)
EXPORT(P, DistoSDK, ONLINE_DISPLAY_SMALLW, I, I, P)
EXPORT(P, DistoSDK, ONLINE_DISPLAY_MEDIUMW, I, I, P)
EXPORT(P, DistoSDK, ONLINE_DISPLAY_LARGEW, I, I, P)
EXPORT(P, DistoSDK, ONLINE_TEST_DISPLAYW, I)
EXPORT(P, DistoSDK, ONLINE_READ_KEYPADW, I)
EXPORT(P, DistoSDK, ONLINE_OUTPUT_BEEP_SOUNDW, I)
EXPORT(P, DistoSDK, ONLINE_READ_MEMORYW, I, I)
EXPORT(P, DistoSDK, DPLUS_SELECT_MAPW, I)
EXPORT(P, DistoSDK, DPLUS_SETKEYCONFIGFLAGW, I, I)
EXPORT(P, DistoSDK, DPLUS_SETDEVICENAMEW, P)

/* OLE32.DLL, OLEAUT32.DLL, COMHelper.dll: the COM runtime and the AXS/ACT stores */
EXPORT(I, Ole32, CoInitializeEx, P, I)
EXPORT(V, Ole32, CoUninitialize)
EXPORT(I, Ole32, CoCreateInstance, P, P, I, P, P)
EXPORT(V, OleAut32, VariantInit, P)
EXPORT(I, OleAut32, VariantClear, P)
EXPORT(I, OleAut32, VariantCopy, P, P)
EXPORT(I, OleAut32, VariantCopyInd, P, P)
EXPORT(I, OleAut32, VariantChangeType, P, P, S, I)
EXPORT(I, OleAut32, VariantChangeTypeEx, P, P, I, S, I)
EXPORT(P, OleAut32, SysAllocString, P)
EXPORT(P, OleAut32, SysAllocStringLen, P, I)
EXPORT(P, OleAut32, SysAllocStringByteLen, P, I)
EXPORT(I, OleAut32, SysReAllocString, P, P)
EXPORT(I, OleAut32, SysReAllocStringLen, P, P, I)
EXPORT(V, OleAut32, SysFreeString, P)
EXPORT(I, OleAut32, SysStringLen, P)
EXPORT(I, OleAut32, SysStringByteLen, P)
EXPORT(I, COMHelper, ax_IDispatch_GetTypeInfoCount, P, P)
EXPORT(I, COMHelper, ax_IDispatch_GetTypeInfo, P, I, I, P)
EXPORT(I, COMHelper, ax_IDispatch_Invoke, P, I, P, I, S, P, P, P, P)
EXPORT(I, COMHelper, ax_IEnumVARIANT_Next, P, I, P, P)
EXPORT(I, COMHelper, ax_IEnumVARIANT_Skip, P, I)
EXPORT(I, COMHelper, ax_IEnumVARIANT_Reset, P)
EXPORT(I, COMHelper, ax_IEnumVARIANT_Clone, P, P)
EXPORT(I, COMHelper, ax_ITypeInfo_GetTypeAttr, P, P)
EXPORT(I, COMHelper, ax_ITypeInfo_ReleaseTypeAttr, P, P)
