using System;
using System.Reflection;
using System.Threading.Tasks;
using Assets.Externals.Telriren.UnityUtils.Testing;

namespace Assets.UnityTestTools.Mokus
{
    // One [TestMethod] of a TestBehaviour: its setup, its run and its outcome. A failure seen outside the
    // test's own flow (an event handler, a timer) is handed to FailDelayed and fails the test when it returns.
    public class MethodTest
    {
        private Exception _delayedFailure;

        public MethodTest(TestBehaviour behaviour, MethodInfo method)
        {
            Behaviour = behaviour;
            Method = method;
        }

        public TestBehaviour Behaviour { get; }

        public MethodInfo Method { get; }

        public string Name => $"{Method.DeclaringType.Name}.{Method.Name}";

        public Exception Failure { get; private set; }

        public void FailDelayed(Exception exception)
        {
            if (_delayedFailure == null)
            {
                _delayedFailure = exception;
            }
        }

        public async Task Run()
        {
            try
            {
                await Behaviour.Setup(Method);
                if (Method.Invoke(Behaviour, null) is Task task)
                {
                    await task;
                }
            }
            catch (TargetInvocationException e)
            {
                Failure = e.InnerException;
            }
            catch (Exception e)
            {
                Failure = e;
            }
            if (Failure == null)
            {
                Failure = _delayedFailure;
            }
        }
    }
}
