// Stand-in for UnityEngine.TestTools.UnityTestAttribute: an NUnit test returning IEnumerator, driven by running frames between its yields.
using System;
using System.Collections;
using System.Collections.Generic;
using NUnit.Framework;
using NUnit.Framework.Interfaces;
using NUnit.Framework.Internal;
using NUnit.Framework.Internal.Builders;
using NUnit.Framework.Internal.Commands;

namespace UnityEngine.TestTools
{
    [AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
    public class UnityTestAttribute : NUnitAttribute, ISimpleTestBuilder, IImplyFixture, IWrapTestMethod
    {
        readonly NUnitTestCaseBuilder builder = new NUnitTestCaseBuilder();

        public TestMethod BuildFrom(IMethodInfo method, Test suite)
        {
            TestCaseParameters parameters = new TestCaseParameters { ExpectedResult = null };
            TestMethod test = builder.BuildTestMethod(method, suite, parameters);
            parameters.HasExpectedResult = false;
            return test;
        }

        public TestCommand Wrap(TestCommand command) { return new EnumeratorCommand(command.Test); }

        sealed class EnumeratorCommand : TestCommand
        {
            public EnumeratorCommand(Test test) : base(test) { }

            public override TestResult Execute(TestExecutionContext context)
            {
                TestMethod method = (TestMethod)Test;
                try
                {
                    IEnumerator routine = (IEnumerator)method.Method.Invoke(context.TestObject, method.Arguments);
                    Drive(routine);
                    if (context.CurrentResult.AssertionResults.Count > 0) context.CurrentResult.RecordTestCompletion();
                    else context.CurrentResult.SetResult(ResultState.Success);
                }
                catch (Exception e)
                {
                    context.CurrentResult.RecordException(e);
                }
                return context.CurrentResult;
            }
        }

        static void Drive(IEnumerator routine)
        {
            Stack<IEnumerator> stack = new Stack<IEnumerator>();
            stack.Push(routine);
            while (stack.Count > 0)
            {
                IEnumerator top = stack.Peek();
                if (!top.MoveNext()) { stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                double until = current is WaitForSeconds w ? Time.now + w.seconds : 0;
                Frames.Run();
                if (current is WaitForSeconds) Wait(() => Time.now >= until, current);
                else if (current is AsyncOperation op) Wait(() => op.isDone, current);
                else if (current is Coroutine c) Wait(() => c.done, current);
            }
        }

        static void Wait(Func<bool> done, object instruction)
        {
            if (!Frames.RunUntil(done)) throw new TimeoutException("Gave up waiting for " + instruction);
        }
    }
}
