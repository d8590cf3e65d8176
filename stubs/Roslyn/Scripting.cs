// Stand-in for the 2012 Roslyn CTP (Roslyn.Scripting, Roslyn.Scripting.CSharp): a session of submissions that
// hands compiling and running on to Microsoft.CodeAnalysis.CSharp.Scripting.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.CodeAnalysis;
using Microsoft.CodeAnalysis.CSharp;
using Microsoft.CodeAnalysis.CSharp.Scripting;
using Microsoft.CodeAnalysis.CSharp.Syntax;
using Microsoft.CodeAnalysis.Scripting;

namespace Roslyn.Scripting.CSharp
{
    public class ScriptEngine
    {
        public Session CreateSession(object hostObject, Type hostType)
        {
            return new Session(hostObject, hostType);
        }
    }
}

namespace Roslyn.Scripting
{
    public class Session
    {
        private readonly object _hostObject;
        private readonly Type _hostType;
        private ScriptOptions _options;
        private ScriptState<object> _state;

        internal Session(object hostObject, Type hostType)
        {
            _hostObject = hostObject;
            _hostType = hostType;
            _options = ScriptOptions.Default.AddReferences(hostType.Assembly);
        }

        /// <summary>
        /// Adds a file path, or an assembly name that this runtime resolves; a name it no longer has adds nothing.
        /// </summary>
        public void AddReference(string assembly)
        {
            if (File.Exists(assembly))
            {
                _options = _options.AddReferences(MetadataReference.CreateFromFile(assembly));
                return;
            }

            try
            {
                _options = _options.AddReferences(Assembly.Load(new AssemblyName(assembly)));
            }
            catch (FileNotFoundException)
            {
            }
        }

        public void ImportNamespace(string ns)
        {
            _options = _options.AddImports(ns);
        }

        /// <summary>
        /// Runs one submission after the earlier ones and returns the value of its last expression statement.
        /// </summary>
        public object Execute(string code)
        {
            code = WithoutLastSemicolon(code);

            if (_state == null)
                _state = CSharpScript.RunAsync(code, _options, _hostObject, _hostType).GetAwaiter().GetResult();
            else
                _state = _state.ContinueWithAsync(code, _options).GetAwaiter().GetResult();

            return _state.ReturnValue;
        }

        // A last expression statement gives its value only when written without its semicolon.
        private static string WithoutLastSemicolon(string code)
        {
            var root = (CompilationUnitSyntax)SyntaxFactory.ParseSyntaxTree(code, new CSharpParseOptions(kind: SourceCodeKind.Script)).GetRoot();
            var last = root.Members.LastOrDefault() as GlobalStatementSyntax;
            var statement = last == null ? null : last.Statement as ExpressionStatementSyntax;

            if (statement == null || statement.SemicolonToken.IsMissing)
                return code;

            return code.Remove(statement.SemicolonToken.SpanStart, 1);
        }
    }
}
