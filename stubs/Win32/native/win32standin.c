/*
 * A stand-in for the Windows API under Mono on Linux; it is not the real user32, shell32 or
 * kernel32. Soldetix.Raldalor.Win32.dll.config maps user32.dll, shell32.dll and kernel32.dll to
 * this library. Each function below forwards to the managed class Win32StandIn.Exports (in
 * Win32StandIn.dll, which lies beside this library), which acts on the real Windows Forms windows.
 * On the first call in an application domain the library opens that assembly through Mono's
 * embedding API and lets Exports.Bind fill in the table of managed function pointers.
 */
#define _GNU_SOURCE
#include <dlfcn.h>
#include <errno.h>
#include <pthread.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <mono/jit/jit.h>
#include <mono/metadata/appdomain.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/class.h>
#include <mono/metadata/object.h>

typedef intptr_t P;     /* HWND, HMENU, HICON, HHOOK, WPARAM, LPARAM and pointers */

/* Slots in the order of Exports.Bind; slots 0 and 1 are filled in here. */
enum {
	S_SetError, S_ForgetDomain, S_IsWindowVisible, S_IsIconic, S_ShowWindow, S_GetWindowRect, S_GetClientRect,
	S_MoveWindow, S_GetWindowLong, S_SetWindowLong, S_GetWindow, S_GetClassName,
	S_SetForegroundWindow, S_SendMessage, S_PostMessage, S_EnumThreadWindows, S_Shell_NotifyIcon,
	S_TrackPopupMenuEx, S_GetCursorPos, S_RegisterWindowMessage, S_LoadIcon, S_MessageBox,
	S_GetCurrentThreadId, S_SetWindowsHookEx, S_CallNextHookEx, S_UnhookWindowsHookEx, S_Count
};

struct table {
	MonoDomain *domain;
	void *fn[S_Count];
	struct table *next;
};

static struct table *tables;
static pthread_mutex_t tables_lock = PTHREAD_MUTEX_INITIALIZER;

/* The thread's last error, as GetLastError keeps it; it is handed on in errno, where Mono reads
   it for Marshal.GetLastWin32Error. */
static __thread unsigned last_error;

static void set_error(unsigned error)
{
	last_error = error;
}

/* Called by the managed side when its application domain unloads. The table is only unlinked,
   not freed, as a call on another thread may still be using it. */
static void forget_domain(void)
{
	MonoDomain *domain = mono_domain_get();
	struct table **p;

	pthread_mutex_lock(&tables_lock);
	for (p = &tables; *p != NULL; p = &(*p)->next) {
		if ((*p)->domain == domain) {
			*p = (*p)->next;
			break;
		}
	}
	pthread_mutex_unlock(&tables_lock);
}

static void **bind(void)
{
	MonoDomain *domain = mono_domain_get();
	struct table *t;

	pthread_mutex_lock(&tables_lock);
	for (t = tables; t != NULL && t->domain != domain; t = t->next)
		;
	if (t == NULL) {
		Dl_info info;
		char path[4096];
		char *slash;
		MonoAssembly *assembly;
		MonoClass *klass;
		MonoMethod *method;
		MonoObject *exc = NULL;
		void *table;
		void *args[1];

		if (dladdr((void *)bind, &info) == 0 || strlen(info.dli_fname) + 20 > sizeof(path)) {
			fprintf(stderr, "win32standin: cannot find its own path\n");
			abort();
		}
		strcpy(path, info.dli_fname);
		slash = strrchr(path, '/');
		strcpy(slash != NULL ? slash + 1 : path, "Win32StandIn.dll");

		assembly = mono_domain_assembly_open(domain, path);
		klass = assembly != NULL ? mono_class_from_name(mono_assembly_get_image(assembly), "Win32StandIn", "Exports") : NULL;
		method = klass != NULL ? mono_class_get_method_from_name(klass, "Bind", 1) : NULL;
		if (method == NULL) {
			fprintf(stderr, "win32standin: cannot load Win32StandIn.Exports.Bind from %s\n", path);
			abort();
		}

		t = calloc(1, sizeof(*t));
		t->domain = domain;
		t->fn[S_SetError] = (void *)set_error;
		t->fn[S_ForgetDomain] = (void *)forget_domain;
		table = t->fn;
		args[0] = &table;
		mono_runtime_invoke(method, NULL, args, &exc);
		if (exc != NULL) {
			fprintf(stderr, "win32standin: Win32StandIn.Exports.Bind failed\n");
			abort();
		}
		t->next = tables;
		tables = t;
	}
	pthread_mutex_unlock(&tables_lock);
	return t->fn;
}

/* Calls slot S as a function of type T with the given arguments into result r, then hands the
   last error on in errno. */
#define FORWARD(r, T, S, ...) do { void **fn = bind(); r = ((T)fn[S])(__VA_ARGS__); errno = (int)last_error; } while (0)

/* kernel32 */

void SetLastError(unsigned error)
{
	last_error = error;
	errno = (int)error;
}

unsigned GetCurrentThreadId(void)
{
	unsigned r;
	FORWARD(r, unsigned (*)(void), S_GetCurrentThreadId);
	return r;
}

/* user32: window state */

int IsWindowVisible(P hwnd)
{
	int r;
	FORWARD(r, int (*)(P), S_IsWindowVisible, hwnd);
	return r;
}

int IsIconic(P hwnd)
{
	int r;
	FORWARD(r, int (*)(P), S_IsIconic, hwnd);
	return r;
}

int ShowWindow(P hwnd, int cmd)
{
	int r;
	FORWARD(r, int (*)(P, int), S_ShowWindow, hwnd, cmd);
	return r;
}

int GetWindowRect(P hwnd, P rect)
{
	int r;
	FORWARD(r, int (*)(P, P), S_GetWindowRect, hwnd, rect);
	return r;
}

int GetClientRect(P hwnd, P rect)
{
	int r;
	FORWARD(r, int (*)(P, P), S_GetClientRect, hwnd, rect);
	return r;
}

int MoveWindow(P hwnd, int x, int y, int width, int height, int repaint)
{
	int r;
	FORWARD(r, int (*)(P, int, int, int, int, int), S_MoveWindow, hwnd, x, y, width, height, repaint);
	return r;
}

int GetWindowLongW(P hwnd, int index)
{
	int r;
	FORWARD(r, int (*)(P, int), S_GetWindowLong, hwnd, index);
	return r;
}

int SetWindowLongW(P hwnd, int index, int value)
{
	int r;
	FORWARD(r, int (*)(P, int, int), S_SetWindowLong, hwnd, index, value);
	return r;
}

P GetWindow(P hwnd, unsigned cmd)
{
	P r;
	FORWARD(r, P (*)(P, unsigned), S_GetWindow, hwnd, cmd);
	return r;
}

int GetClassNameW(P hwnd, P buffer, int max)
{
	int r;
	FORWARD(r, int (*)(P, P, int), S_GetClassName, hwnd, buffer, max);
	return r;
}

int SetForegroundWindow(P hwnd)
{
	int r;
	FORWARD(r, int (*)(P), S_SetForegroundWindow, hwnd);
	return r;
}

int EnumThreadWindows(unsigned thread, P proc, P lparam)
{
	int r;
	FORWARD(r, int (*)(unsigned, P, P), S_EnumThreadWindows, thread, proc, lparam);
	return r;
}

/* user32: messages */

P SendMessageW(P hwnd, int msg, P wparam, P lparam)
{
	P r;
	FORWARD(r, P (*)(P, int, P, P), S_SendMessage, hwnd, msg, wparam, lparam);
	return r;
}

int PostMessageW(P hwnd, int msg, P wparam, P lparam)
{
	int r;
	FORWARD(r, int (*)(P, int, P, P), S_PostMessage, hwnd, msg, wparam, lparam);
	return r;
}

unsigned RegisterWindowMessageW(P name)
{
	unsigned r;
	FORWARD(r, unsigned (*)(P), S_RegisterWindowMessage, name);
	return r;
}

/* user32: menus, cursor, icons, message boxes, hooks */

int TrackPopupMenuEx(P menu, int flags, int x, int y, P hwnd, P params)
{
	int r;
	FORWARD(r, int (*)(P, int, int, int, P, P), S_TrackPopupMenuEx, menu, flags, x, y, hwnd, params);
	return r;
}

int GetCursorPos(P point)
{
	int r;
	FORWARD(r, int (*)(P), S_GetCursorPos, point);
	return r;
}

P LoadIconW(P instance, P name)
{
	P r;
	FORWARD(r, P (*)(P, P), S_LoadIcon, instance, name);
	return r;
}

int MessageBoxW(P hwnd, P text, P caption, int type)
{
	int r;
	FORWARD(r, int (*)(P, P, P, int), S_MessageBox, hwnd, text, caption, type);
	return r;
}

P SetWindowsHookExW(int type, P proc, P module, unsigned thread)
{
	P r;
	FORWARD(r, P (*)(int, P, P, unsigned), S_SetWindowsHookEx, type, proc, module, thread);
	return r;
}

int CallNextHookEx(P hook, int code, P wparam, P lparam)
{
	int r;
	FORWARD(r, int (*)(P, int, P, P), S_CallNextHookEx, hook, code, wparam, lparam);
	return r;
}

int UnhookWindowsHookEx(P hook)
{
	int r;
	FORWARD(r, int (*)(P), S_UnhookWindowsHookEx, hook);
	return r;
}

/* shell32 */

int Shell_NotifyIconW(unsigned message, P data)
{
	int r;
	FORWARD(r, int (*)(unsigned, P), S_Shell_NotifyIcon, message, data);
	return r;
}
