/*
 * libmono-profiler-shellexec.so - load with MONO_ENV_OPTIONS=--profile=shellexec
 *
 * Works around a bug in Mono 6.8's runtime (mono/metadata/w32process-unix.c,
 * ves_icall_System_Diagnostics_Process_ShellExecuteEx_internal): when the file
 * given to Process.Start (UseShellExecute = true) is not itself an executable,
 * the runtime looks up xdg-open/gnome-open/kfmclient but then tests
 * "if (ret == FALSE) goto done;" while ret is still FALSE from the failed
 * direct start, so the handler is never run and Process.Start throws
 * Win32Exception ("Access denied" for a document, "Cannot find the specified
 * file" for a URL).
 *
 * This module overrides that internal call. It first calls the runtime's own
 * implementation (so executables keep starting exactly as before), and only
 * when that fails does what the runtime meant to do: run
 * "xdg-open <file> [arguments]" (else gnome-open, else "kfmclient exec") in the
 * working directory, wait for it, and report failure if it exits non-zero.
 * As Windows' shell does, an address with no scheme that starts with "www."
 * (and is no file) is handed on as a web address, "http://www...".
 *
 * Build (no -lmono: the symbols come from the running mono executable):
 *   gcc -shared -fPIC -O2 -o libmono-profiler-shellexec.so mono-shellexec.c \
 *       $(pkg-config --cflags mono-2)
 */
#include <errno.h>
#include <stdlib.h>
#include <string.h>
#include <unistd.h>
#include <sys/syscall.h>
#include <sys/wait.h>

#include <mono/metadata/assembly.h>
#include <mono/metadata/class.h>
#include <mono/metadata/image.h>
#include <mono/metadata/loader.h>
#include <mono/metadata/object.h>
#include <mono/metadata/profiler.h>
#include <mono/utils/mono-error.h>

/* exported by the mono executable, not declared in the installed headers */
extern void *mono_threads_enter_gc_safe_region (void **stackdata);
extern void mono_threads_exit_gc_safe_region (void *cookie, void **stackdata);
extern char *monoeg_g_find_program_in_path (const char *program);
extern int monoeg_g_shell_parse_argv (const char *command_line, int *argcp, char ***argvp, void **gerror);
extern void monoeg_g_strfreev (char **str_array);
extern void monoeg_g_free (void *ptr);

#define ERROR_FILE_NOT_FOUND 2
#define ERROR_OUTOFMEMORY 14
#define ERROR_NO_ASSOCIATION 1155

/* mono/metadata/w32process.h: MonoW32ProcessInfo (managed Process.ProcInfo) */
typedef struct {
	void *process_handle;
	int pid; /* -GetLastError () on failure */
	/* env_variables, username, domain, password, load_user_profile follow */
} ProcInfo;

typedef mono_bool (*ShellExecuteRaw) (MonoObject **start_info, ProcInfo *proc_info, MonoError *error);

struct _MonoProfiler { int unused; };
static struct _MonoProfiler profiler;
static ShellExecuteRaw runtime_shell_execute;
static MonoClassField *field_file_name, *field_arguments, *field_directory;

static char *
get_string (MonoObject *obj, MonoClassField *field)
{
	MonoString *s = NULL;
	char *utf8, *res;
	mono_field_get_value (obj, field, &s);
	if (s == NULL || mono_string_length (s) == 0)
		return NULL;
	utf8 = mono_string_to_utf8 (s);
	res = strdup (utf8);
	mono_free (utf8);
	return res;
}

static mono_bool
shell_execute (MonoObject *start_info, ProcInfo *proc_info)
{
	MonoError error;
	MonoObject *handle = start_info;
	mono_bool ret;
	char *file, *url, *arguments, *directory, *handler, **extra = NULL;
	char *argv [64];
	int argc = 0, i, status = 0;
	pid_t pid;
	void *stackdata, *cookie;

	mono_error_init (&error);
	ret = runtime_shell_execute (&handle, proc_info, &error);
	mono_error_cleanup (&error);
	if (ret || proc_info->pid == -ERROR_OUTOFMEMORY)
		return ret;

	file = get_string (start_info, field_file_name);
	if (file == NULL)
		return ret;
	if (strncasecmp (file, "www.", 4) == 0 && access (file, F_OK) != 0 && (url = malloc (strlen (file) + sizeof "http://")) != NULL) {
		strcpy (url, "http://");
		strcat (url, file);
		free (file);
		file = url;
	}
	arguments = get_string (start_info, field_arguments);
	directory = get_string (start_info, field_directory);

	handler = monoeg_g_find_program_in_path ("xdg-open");
	if (handler == NULL)
		handler = monoeg_g_find_program_in_path ("gnome-open");
	if (handler != NULL) {
		argv [argc++] = handler;
	} else if ((handler = monoeg_g_find_program_in_path ("kfmclient")) != NULL) {
		argv [argc++] = handler;
		argv [argc++] = "exec";
	}
	if (handler == NULL || (arguments && !monoeg_g_shell_parse_argv (arguments, NULL, &extra, NULL)))
		goto done;

	argv [argc++] = file;
	for (i = 0; extra && extra [i] && argc < 63; i++)
		argv [argc++] = extra [i];
	argv [argc] = NULL;

	cookie = mono_threads_enter_gc_safe_region (&stackdata);
	pid = fork ();
	if (pid == 0) {
		if (syscall (SYS_close_range, 3, ~0U, 0) != 0)
			for (i = sysconf (_SC_OPEN_MAX) - 1; i > 2; i--)
				close (i);
		if (directory && chdir (directory) != 0)
			_exit (2);
		execv (argv [0], argv);
		_exit (3);
	}
	if (pid > 0)
		while (waitpid (pid, &status, 0) < 0 && errno == EINTR)
			;
	mono_threads_exit_gc_safe_region (cookie, &stackdata);

	if (pid > 0 && WIFEXITED (status) && WEXITSTATUS (status) == 0) {
		/* as the runtime: no process handle for a shell-opened document */
		proc_info->process_handle = (void *) -1;
		proc_info->pid = 0;
		ret = 1;
	} else if (pid > 0 && WIFEXITED (status) && WEXITSTATUS (status) == 2) {
		proc_info->pid = -ERROR_FILE_NOT_FOUND;
	} else {
		proc_info->pid = -ERROR_NO_ASSOCIATION;
	}

done:
	monoeg_g_strfreev (extra);
	monoeg_g_free (handler);
	free (file);
	free (arguments);
	free (directory);
	return ret;
}

static void
assembly_loaded (MonoProfiler *prof, MonoAssembly *assembly)
{
	MonoImage *image = mono_assembly_get_image (assembly);
	MonoClass *process, *start_info;
	MonoMethod *method;

	if (runtime_shell_execute || strcmp (mono_image_get_name (image), "System") != 0)
		return;
	process = mono_class_from_name (image, "System.Diagnostics", "Process");
	start_info = mono_class_from_name (image, "System.Diagnostics", "ProcessStartInfo");
	if (!process || !start_info)
		return;
	method = mono_class_get_method_from_name (process, "ShellExecuteEx_internal", 2);
	if (!method)
		return;
	field_file_name = mono_class_get_field_from_name (start_info, "fileName");
	field_arguments = mono_class_get_field_from_name (start_info, "arguments");
	field_directory = mono_class_get_field_from_name (start_info, "directory");
	if (!field_file_name || !field_arguments || !field_directory)
		return;
	runtime_shell_execute = (ShellExecuteRaw) mono_lookup_internal_call (method);
	if (runtime_shell_execute)
		mono_dangerous_add_raw_internal_call ("System.Diagnostics.Process::ShellExecuteEx_internal", (const void *) shell_execute);
}

void
mono_profiler_init_shellexec (const char *desc)
{
	MonoProfilerHandle handle = mono_profiler_create (&profiler);
	mono_profiler_set_assembly_loaded_callback (handle, assembly_loaded);
}
