using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;

// Drives the program's forms as a user would, without showing them: their controls and
// handlers are reached by name, and the message boxes they open are read and closed.
static class Ui
{
    const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance;

    public static T Get<T>(object o, string name)
    {
        for (Type t = o.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(name, Any);
            if (f != null) return (T)f.GetValue(o);
        }
        throw new MissingFieldException(o.GetType().Name, name);
    }

    public static void Set(object form, string control, string text)
    {
        Get<Control>(form, control).Text = text;
    }

    public static void Call(object o, string handler)
    {
        o.GetType().GetMethod(handler, Any).Invoke(o, new object[] { null, EventArgs.Empty });
    }

    // Runs action; each modal message box it opens is closed, and the texts shown are returned.
    public static List<string> Messages(Action action)
    {
        List<string> texts = new List<string>();
        bool done = false;
        Thread closer = new Thread(() =>
        {
            while (!Volatile.Read(ref done))
            {
                foreach (Form f in new List<Form>(OpenForms()))
                    if (f.Modal && f.IsHandleCreated && f is RALRIRA.MessageBoxes.MessageBoxOK)
                        f.Invoke(new MethodInvoker(() => { lock (texts) texts.Add(f.Controls[1].Text); f.Close(); }));
                Thread.Sleep(50);
            }
        });
        closer.Start();
        try { action(); }
        finally { Volatile.Write(ref done, true); closer.Join(); }
        return texts;
    }

    static IEnumerable<Form> OpenForms()
    {
        List<Form> forms = new List<Form>();
        try { foreach (Form f in Application.OpenForms) forms.Add(f); }
        catch (InvalidOperationException) { }
        return forms;
    }
}
