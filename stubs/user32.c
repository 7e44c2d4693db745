/* Stand-in for Windows' user32.dll: the window messages and window DCs that the program uses,
 * which Mono lacks. Messages go to the target form's WndProc on its UI thread through Mono's
 * System.Windows.Forms (XplatUI, Control.Invoke), called through the Mono embedding API that
 * /usr/bin/mono exports. Only windows of this process can be reached. */
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <pthread.h>

void *mono_domain_get(void);
void *mono_get_root_domain(void);
void *mono_thread_attach(void *domain);
void *mono_image_loaded(const char *name);
void *mono_class_from_name(void *image, const char *name_space, const char *name);
void *mono_class_get_method_from_name(void *klass, const char *name, int param_count);
void *mono_runtime_invoke(void *method, void *obj, void **params, void **exc);
void *mono_object_unbox(void *obj);
uint32_t mono_gchandle_new(void *obj, int pinned);
void *mono_gchandle_get_target(uint32_t handle);
void mono_gchandle_free(uint32_t handle);
void *mono_get_corlib(void);
void *mono_get_object_class(void);
void *mono_get_intptr_class(void);
void *mono_class_get_type(void *klass);
void *mono_type_get_object(void *domain, void *type);
void *mono_value_box(void *domain, void *klass, void *val);
void *mono_array_new(void *domain, void *eclass, uintptr_t n);
char *mono_array_addr_with_size(void *array, int size, uintptr_t idx);
void mono_gc_wbarrier_set_arrayref(void *array, void *slot, void *value);

static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* Invokes a method of a loaded class; returns its boxed result, or NULL on any failure. */
static void *invoke(const char *image, const char *ns, const char *cls, const char *method, int n, void *obj, void **args)
{
	void *img, *klass, *m, *exc = NULL, *r;

	if (!mono_domain_get())
		mono_thread_attach(mono_get_root_domain());
	if (!(img = mono_image_loaded(image)) || !(klass = mono_class_from_name(img, ns, cls))
	    || !(m = mono_class_get_method_from_name(klass, method, n)))
		return NULL;
	r = mono_runtime_invoke(m, obj, args, &exc);
	return exc ? NULL : r;
}

/* C# int arguments arrive sign-extended, so wParam and lParam serve the int and pointer overloads. */
static void *message(const char *method, int hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam)
{
	intptr_t hwnd = hWnd;
	void *args[] = { &hwnd, &msg, &wParam, &lParam };

	return invoke("System.Windows.Forms", "System.Windows.Forms", "XplatUI", method, 4, NULL, args);
}

int PostMessage(int hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam)
{
	void *r = message("PostMessage", hWnd, msg, wParam, lParam);

	return r && *(uint8_t *)mono_object_unbox(r);
}

/* The control of a window of this process, or NULL. */
static void *control(int hWnd)
{
	intptr_t hwnd = hWnd;
	void *arg[] = { &hwnd };

	return invoke("System.Windows.Forms", "System.Windows.Forms", "Control", "FromHandle", 1, NULL, arg);
}

struct sent { int hWnd; uint32_t msg; intptr_t wParam, lParam; };

/* Runs on the window's own thread, where WndProc is called at once. */
static intptr_t deliver(intptr_t sent)
{
	struct sent *s = (struct sent *)sent;
	void *r = message("SendMessage", s->hWnd, s->msg, s->wParam, s->lParam);

	return r ? *(intptr_t *)mono_object_unbox(r) : 0;
}

/* As Windows does, a window owned by another thread gets the message on its own thread, and the
 * caller waits for WndProc's result: Control.Invoke calls deliver through a delegate made for it. */
int SendMessage(int hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam)
{
	static uint32_t delegate;
	struct sent s = { hWnd, msg, wParam, lParam };
	intptr_t sent = (intptr_t)&s, function = (intptr_t)deliver;
	void *c = control(hWnd), *other = c ? invoke("System.Windows.Forms", "System.Windows.Forms", "Control", "get_InvokeRequired", 0, c, NULL) : NULL;
	void *domain = mono_get_root_domain(), *args[2], *r;

	if (!other || !*(uint8_t *)mono_object_unbox(other))
		return (int)deliver(sent);
	pthread_mutex_lock(&lock);
	if (!delegate) {
		args[0] = &function;
		args[1] = mono_type_get_object(domain, mono_class_get_type(mono_class_from_name(mono_get_corlib(), "System.Runtime.InteropServices", "ObjectCreationDelegate")));
		r = invoke("mscorlib", "System.Runtime.InteropServices", "Marshal", "GetDelegateForFunctionPointer", 2, NULL, args);
		delegate = r ? mono_gchandle_new(r, 0) : 0;
	}
	pthread_mutex_unlock(&lock);
	if (!delegate)
		return 0;
	args[0] = mono_gchandle_get_target(delegate);
	args[1] = mono_array_new(domain, mono_get_object_class(), 1);
	mono_gc_wbarrier_set_arrayref(args[1], mono_array_addr_with_size(args[1], sizeof(void *), 0), mono_value_box(domain, mono_get_intptr_class(), &sent));
	r = invoke("System.Windows.Forms", "System.Windows.Forms", "Control", "Invoke", 2, c, args);
	return r ? (int)*(intptr_t *)mono_object_unbox(r) : 0;
}

/* Delivers to a window of this process as SendMessage does; another process's window is out of
 * reach and fails as a timeout does. */
int SendMessageTimeout(int hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam, int flags, uint32_t timeout, intptr_t *result)
{
	(void)flags;
	(void)timeout;
	*result = 0;
	if (!control(hWnd))
		return 0;
	*result = SendMessage(hWnd, msg, wParam, lParam);
	return 1;
}

/* Ids from 0xC000 on, the same id for the same name while the process runs. */
uint32_t RegisterWindowMessage(const char *name)
{
	static char *names[0x4000];
	static uint32_t count;
	uint32_t i;

	pthread_mutex_lock(&lock);
	for (i = 0; i < count && strcmp(names[i], name); i++)
		;
	if (i == count && count < 0x4000)
		names[count++] = strdup(name);
	pthread_mutex_unlock(&lock);
	return i < 0x4000 ? 0xC000 + i : 0;
}

/* A DC is the handle of a Graphics made for the window; it stays alive until ReleaseDC. */
static struct { intptr_t hdc; uint32_t graphics; } dcs[64];

intptr_t GetWindowDC(intptr_t hWnd)
{
	void *arg[] = { &hWnd };
	void *g = invoke("System.Drawing", "System.Drawing", "Graphics", "FromHwnd", 1, NULL, arg);
	void *r = g ? invoke("System.Drawing", "System.Drawing", "Graphics", "GetHdc", 0, g, NULL) : NULL;
	intptr_t hdc = r ? *(intptr_t *)mono_object_unbox(r) : 0;
	int i;

	pthread_mutex_lock(&lock);
	for (i = 0; hdc && i < 64 && dcs[i].hdc; i++)
		;
	if (hdc && i < 64) {
		dcs[i].hdc = hdc;
		dcs[i].graphics = mono_gchandle_new(g, 0);
	} else
		hdc = 0;
	pthread_mutex_unlock(&lock);
	return hdc;
}

int ReleaseDC(intptr_t hWnd, intptr_t hdc)
{
	void *arg[] = { &hdc }, *g = NULL;
	uint32_t h = 0;
	int i;

	(void)hWnd;
	pthread_mutex_lock(&lock);
	for (i = 0; hdc && i < 64 && dcs[i].hdc != hdc; i++)
		;
	if (hdc && i < 64) {
		h = dcs[i].graphics;
		dcs[i].hdc = 0;
	}
	pthread_mutex_unlock(&lock);
	if (!h)
		return 0;
	g = mono_gchandle_get_target(h);
	invoke("System.Drawing", "System.Drawing", "Graphics", "ReleaseHdc", 1, g, arg);
	invoke("System.Drawing", "System.Drawing", "Graphics", "Dispose", 0, g, NULL);
	mono_gchandle_free(h);
	return 1;
}
