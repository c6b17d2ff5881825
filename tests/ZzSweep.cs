using System;
using System.Linq;
using System.Reflection;
using StandIn;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ZzSweep
{
    readonly ITestOutputHelper output;
    public ZzSweep(ITestOutputHelper o) { output = o; }

    [Fact]
    public void Sweep()
    {
        foreach (var type in new[] { typeof(HomeScreenFuel), typeof(HomeScreenEvlelorTouch), typeof(SettingsMenu) })
        foreach (var m in type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)
            .Where(m => m.ReturnType == typeof(void) && m.GetParameters().All(p => p.ParameterType == typeof(int) || p.ParameterType == typeof(string)) && !m.IsSpecialName))
        {
            Host.Reset();
            Scenes.Start();
            Host.Run(10f);
            var target = (object)UnityEngine.Object.FindObjectsOfType<MonoBehaviour>().FirstOrDefault(b => b.GetType() == type);
            if (target == null) { output.WriteLine($"no {type}"); continue; }
            var args = m.GetParameters().Select(p => p.ParameterType == typeof(int) ? (object)1 : "L1").ToArray();
            string err = null;
            try
            {
                Host.Do(() => m.Invoke(target, args));
                Host.Run(2f);
            }
            catch (Exception e) { err = (e.InnerException ?? e).GetType().Name + " " + (e.InnerException ?? e).StackTrace?.Split('\n').FirstOrDefault(l => l.Contains("/src/") || l.Contains("\\src\\"))?.Trim(); }
            if (err == null && Debug.Errors.Count > 0) err = "logged: " + Debug.Errors[0].Split('\n')[0];
            if (err != null) output.WriteLine($"{type.Name}.{m.Name}: {err}");
        }
    }
}
