/* Stand-in for Windows' user32.dll: the window messages and window DCs that the program uses,
 * which Mono lacks. Messages go to the target form's WndProc on its UI thread through Mono's
 * System.Windows.Forms.XplatUI, called through the Mono embedding API that /usr/bin/mono exports.
 * Only windows of this process can be reached. */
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

/* From another thread the message reaches WndProc later and 0 is returned at once. */
int SendMessage(int hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam)
{
	void *r = message("SendMessage", hWnd, msg, wParam, lParam);

	return r ? (int)*(intptr_t *)mono_object_unbox(r) : 0;
}

/* Delivers only to a window of this process owned by the calling thread, where the answer comes
 * at once; otherwise fails as a timeout does (lParam may point to memory freed on return). */
int SendMessageTimeout(int hWnd, uint32_t msg, intptr_t wParam, intptr_t lParam, int flags, uint32_t timeout, intptr_t *result)
{
	intptr_t hwnd = hWnd;
	void *arg[] = { &hwnd };
	void *control = invoke("System.Windows.Forms", "System.Windows.Forms", "Control", "FromHandle", 1, NULL, arg);
	void *other = control ? invoke("System.Windows.Forms", "System.Windows.Forms", "Control", "get_InvokeRequired", 0, control, NULL) : NULL;

	(void)flags;
	(void)timeout;
	*result = 0;
	if (!other || *(uint8_t *)mono_object_unbox(other))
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
