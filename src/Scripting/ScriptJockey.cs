/*
 * Exposes a jockey record to scripts as named values, and compiles, loads and calls into C# script
 * files. ScriptManager owns a ScriptEngine, which holds a ProxyCompiler whose CompilerResults
 * supply both the error text and the in-memory assembly. The engine resolves classes by name in
 * that assembly, then sets static fields or calls static methods by reflection. A compile (or
 * ready-made results) and a Load must come before any lookup, or getClassReference throws.
 * ScriptManager checks Ready before each Set or Run and sends every failure to the parent form's
 * log instead of throwing.
 */
using System;
using System.Linq;
using System.Text;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Reflection;
using Microsoft.CSharp;
using System.Windows.Forms;

namespace Umashi.Scripting
{
    /// <summary>
    /// Read-only view of one JVKS record that answers key lookups with the record's fields and
    /// passes every other key on to ScriptObjectBase.
    /// </summary>
    public class Jockey : ScriptObjectBase
    {
        /// <summary>
        /// When this is null, every key yields null and no two instances compare equal.
        /// </summary>
        private JVKS jk;

        internal Jockey(JVKS _jk)
        {
            this.jk = _jk;
        }

        /// <summary>
        /// Two wrappers match when either the key or the name matches, so records that share only a
        /// name are equal. An instance with a null record is unequal to everything, itself
        /// included.
        /// </summary>
        public override bool Equals(object obj)
        {
            var ojk = obj as Jockey;
            if (ojk == null)
            {
                return false;
            }
            if (ojk.jk == null || this.jk == null)
            {
                return false;
            }
            return ojk.jk.Key == this.jk.Key || ojk.jk.Name == this.jk.Name;
        }
        /// <summary>
        /// Hashes the name, which equal jockeys share in practice (one record per key); a null
        /// record hashes to 0.
        /// </summary>
        public override int GetHashCode()
        {
            return jk == null ? 0 : jk.Name.GetHashCode();
        }

        /// <summary>
        /// Keys are matched exactly as written. A null record makes even the keys handled by the
        /// base class return null.
        /// </summary>
        protected override object GetKeyValue(string key)
        {
            if (this.jk == null)
            {
                return null;
            }
            switch (key)
            {
                case "空":
                    return "";
                case "改行":
                    return "\r\n";
                case "データ区分":
                    return jk.Data.head.DataKubun;
                case "ID":
                    return jk.Data.KisyuCode;
                case "名前":
                    return this.jk.Name;
                // The abbreviation cut to three characters.
                case "名前3":
                    // For a five-character Name4 such as ABCDE this yields ABC; three characters
                    // or fewer come back unchanged.
                    if (this.jk.Name4.Length > 3)
                    {
                        return this.jk.Name4.Substring(0, 3);
                    }
                    return this.jk.Name4;
                case "名前4":
                    return this.jk.Name4;
                case "所属":
                    return this.jk.Shozoku;
                case "見習":
                    return this.jk.MinaraiKigo;
            }
            // Any key not listed above falls through to the base class lookup.
            return base.GetKeyValue(key);
        }
    }

    /// <summary>
    /// Loads an assembly from a file path. As a MarshalByRefObject it can be created in another
    /// AppDomain and called through a proxy. A load failure is rethrown as
    /// InvalidOperationException, keeping the message and the original exception as the inner
    /// exception.
    /// </summary>
    class ProxyDomain : MarshalByRefObject
    {
        public System.Reflection.Assembly GetAssembly(string AssemblyPath)
        {
            try
            {
                return System.Reflection.Assembly.LoadFrom(AssemblyPath);
            }
            catch (System.Exception ex)
            {
                throw new InvalidOperationException(ex.Message, ex);
            }
        }
    }

    /// <summary>
    /// Holds one compile's CompilerResults, which ScriptEngine reads for both the error text and
    /// the compiled assembly.
    /// </summary>
    class ProxyCompiler
    {
        public CompilerResults compilerResults;

        public string ErrorMessage
        {
            // Empty when no compile has happened; otherwise one "file(line):text" line per entry
            // in Errors. That collection also lists warnings, so Ready, which tests this text for
            // length zero, is false after a warning-only build even though Compile returned true.
            get
            {
                if (compilerResults == null)
                {
                    return "";
                }
                var sb = new StringBuilder();
                for (int i = 0; i < compilerResults.Errors.Count; i++)
                {
                    sb.AppendFormat("{0}({1})", compilerResults.Errors[i].FileName, compilerResults.Errors[i].Line);
                    sb.Append(":");
                    sb.Append(compilerResults.Errors[i].ErrorText);
                    sb.AppendLine();
                }

                return sb.ToString();
            }
        }

        public ProxyCompiler()
        {
        }
        public ProxyCompiler(CompilerResults _compilerResults)
        {
            this.compilerResults = _compilerResults;
        }

        /// <summary>
        /// スクリプトが指定されてたらコンパイルして
        /// パースエラーがなければtrue, あったらfalseを返す。
        /// エラーがものすごく出るので、ReadyかErrorMessageで判定すること
        /// </summary>
        /// <returns>パースエラーなし:true あった:false</returns>
        public bool Compile(string[] ScriptFiles, string[] AssemblyNames)
        {
            // AssemblyNames become the referenced assemblies. The output is kept in memory only
            // and carries debug information, so stack traces from script code can show file and
            // line.
            CompilerParameters cp = new CompilerParameters(AssemblyNames);
            cp.GenerateInMemory = true;
            cp.IncludeDebugInformation = true;
            CSharpCodeProvider provider = new CSharpCodeProvider();
            this.compilerResults = provider.CompileAssemblyFromFile(cp, ScriptFiles);

            return !compilerResults.Errors.HasErrors;
        }
    }

    /// <summary>
    /// スクリプトを実行する
    /// </summary>
    class ScriptEngine : IDisposable
    {
        /// <summary>
        /// Set by Load from the compiler's results; every class lookup goes through it.
        /// </summary>
        private Assembly assembly;
        AppDomain domain;
        public ProxyCompiler compiler;

        /**
         * スクリプト機構が有効かどうか
         */
        public bool Ready
        {
            get
            {
                return compiler.ErrorMessage.Length == 0;
            }
        }

        //**
        // * コンパイルエラー文字列  
        // */
        public string ErrorMessage
        {
            get { return compiler.ErrorMessage; }
        }

        public ScriptEngine()
        {
        }
        /// <summary>
        /// Adopts results compiled elsewhere and loads their assembly straight away.
        /// </summary>
        public ScriptEngine(CompilerResults _compilerResults)
        {
            compiler = new ProxyCompiler(_compilerResults);
            Load();
        }
        public void Dispose()
        {
            domain = null;
        }

        /// <summary>
        /// スクリプトが指定されてたらコンパイルして
        /// パースエラーがなければtrue, あったらfalseを返す。
        /// エラーがものすごく出るので、ReadyかErrorMessageで判定すること
        /// </summary>
        /// <returns>パースエラーなし:true あった:false</returns>
        public bool Compile(string[] ScriptFiles, string[] AssemblyNames)
        {
            // A fresh ProxyCompiler replaces the previous one, so ErrorMessage and Ready reflect
            // only this compile. The previously loaded assembly stays in use until Load runs
            // again.
            compiler = new ProxyCompiler();
            return compiler.Compile(ScriptFiles, AssemblyNames);
        }

        /// <summary>
        /// コンパイル済みのアセンブリを取り込む
        /// </summary>
        public bool Load()
        {
            // Takes the in-memory assembly from the last compile and always reports true.
            assembly = compiler.compilerResults.CompiledAssembly;
            return true;
        }

        /// <summary>
        /// 渡されたクラス名から,型リフレクションを引っ張る
        /// </summary>
        private Type getClassReference(String ClassName)
        {
            // Throws before any Load. For an unknown name GetType returns null, and each caller
            // turns that into its own exception.
            if (this.assembly == null)
            {
                throw new NoExecutableAssemblyError();
            }

            return this.assembly.GetType(ClassName);
        }

        /// <summary>
        ///  ClassNameがBaseClassNameから継承しているかどうか
        /// </summary>
        /// <param name="ClassName"></param>
        /// <param name="BaseClassName"></param>
        /// <returns></returns>
        public bool IsInheritClass(String ClassName, String BaseClassName)
        {
            Type t = getClassReference(ClassName);
            if (t == null)
                throw new Exception("クラス：" + ClassName + "が見つかりません。");

            // The walk starts at the base type, so a class never counts as inheriting from itself.
            // Only simple names are compared, so a base named X in any namespace matches X.
            for (Type tb = t.BaseType; tb != null; tb = tb.BaseType)
                if (tb.Name == BaseClassName) return true;
            return false;
        }

        /// <summary>
        /// 静的メソッドを呼び出す
        /// </summary>
        /// <param name="ClassName">クラス名</param>
        /// <param name="MethodName">メソッド名</param>
        /// <param name="Parameters">メソッドに与えるパラメーター</param>
        /// <returns>戻り値</returns>
        public object InvokeStaticMethod(String ClassName, String MethodName, params object[] Parameters)
        {
            //** 型を抽出 */
            Type[] types = new Type[Parameters.Length];
            // The signature is built from the arguments' runtime types, so GetMethod looks for a
            // public method taking exactly those kinds of values. A null argument throws here,
            // before any lookup.
            for (int i = 0; i < Parameters.Length; i++)
            {
                types[i] = Parameters[i].GetType();
            }

            Type t = getClassReference(ClassName);
            if (t == null)
                throw new Exception("クラス：" + ClassName + "が見つかりません。");


            //** 適合するメソッドを検索する */
            MethodInfo m = t.GetMethod(MethodName, types);

            //** 適合するメソッドが見つかっていない場合は失敗 */
            if (m == null)
            {
                // The message spells out the signature that was looked up, e.g.
                // Foo.Bar(Int32,String), so the missing overload is visible in the log.
                var sb = new StringBuilder();
                sb.AppendFormat("{0}.{1}(",ClassName, MethodName);
                for (int i = 0; i < types.Length; i++)
                {
                    sb.AppendFormat("{0}{1}", i == 0 ? "" : ",", types[i].Name);
                }
                sb.Append(")");

                throw new Exception(sb.ToString() + " が見つかりません。");
            }

            //** メソッドを実行する
            return m.Invoke(null, Parameters);
        }

        /// <summary>
        /// 静的なフィールドを設定する
        /// </summary>
        /// <param name="ClassName"></param>
        /// <param name="FieldName"></param>
        /// <param name="value"></param>
        public void SetStaticField(String ClassName, String FieldName, object value)
        {
            Type t = getClassReference(ClassName);
            if (t == null)
                throw new Exception("クラス：" + ClassName + "が見つかりません。");

            FieldInfo fi = null;
            // GetField without binding flags does not return static fields declared on base types.
            // The loop therefore climbs the hierarchy itself until it finds the field or runs out
            // of bases.
            do
            {
                fi = t.GetField(FieldName);
                if (fi == null)
                {
                    if(t.BaseType == null)
                        throw new Exception(ClassName + "." + FieldName + "が見つかりません。");
                    t = t.BaseType;
                }
            } while (fi == null);

            fi.SetValue(null, value);  // static なので、 nullを指定する。
        }


        /// <summary>
        /// Thrown by getClassReference when no assembly has been loaded.
        /// </summary>
        public class NoExecutableAssemblyError : Exception { }
        public class NoSuchClassNameError : Exception { }
        public class NoSuchClassFunctionError : Exception { }
    }

    /// <summary>
    /// Front end used by the form: builds an engine from script files or from existing results, and
    /// turns each script failure into a log line.
    /// </summary>
    class ScriptManager : IDisposable
    {
        /// <summary>
        /// スクリプトコンパイラ
        /// </summary>
        public ScriptEngine Engine;

        //** 親フォーム */
        public MainForm ParentForm;

        /**
         * スクリプトのコンパイルエラーの吐き捨て先
         * エラーがものすごく出るので、ReadyかErrorMessageで判定すること
         */
        public string ErrorMessage
        {
            get
            {
                if (Engine == null)
                {
                    return "";
                }
                return Engine.ErrorMessage;
            }
        }
        /// <summary>
        /// False once disposed, or when the last compile produced any entry in Errors.
        /// </summary>
        public bool Ready
        {
            get
            {
                return Engine != null && Engine.ErrorMessage.Length == 0;
            }
        }

        internal ScriptManager(MainForm form, CompilerResults compilerResults)
        {
            this.ParentForm = form;
            Engine = new ScriptEngine(compilerResults);
        }
        /// <summary>
        /// Load only follows a compile without errors. After a failed compile the engine has no
        /// assembly and Ready is false.
        /// </summary>
        internal ScriptManager(MainForm form, string[] ScriptFiles, string[] assemblies)
        {
            this.ParentForm = form;
            Engine = new ScriptEngine();
            if (Engine.Compile(ScriptFiles, assemblies))
            {
                Engine.Load();
            }
        }

        /// <summary>
        /// Clearing Engine afterwards makes Set and Run return early and ErrorMessage return empty.
        /// </summary>
        public void Dispose()
        {
            if (Engine != null)
            {
                Engine.Dispose();
            }
            Engine = null;
        }

        /// <summary>
        /// スクリプトのクラスが継承しているかを判定するを参照
        /// </summary>
        public bool CheckInherit(string ClassName, string BaseClassName)
        {
            // Unlike Set and Run, this neither checks Ready nor catches, so exceptions reach the
            // caller.
            return Engine.IsInheritClass(ClassName, BaseClassName);
        }

        /// <summary>
        /// スクリプト上の変数に値を割り当てる
        /// </summary>
        public void Set(string ClassName, string FieldName, object Value)
        {
            try
            {
                if (Engine == null)
                {
                    return;
                }
                if (!Engine.Ready)
                {
                    ParentForm.Log(Engine.ErrorMessage);
                    return;
                }

                Engine.SetStaticField(ClassName, FieldName, Value);
            }
            catch (System.Reflection.TargetInvocationException tex)
            {
                // TargetInvocationException wraps an exception raised inside script code, so the
                // inner message and stack trace are logged under a Class.Field header.
                string msg = string.Format("{0}.{1}\r\n", ClassName, FieldName);
                msg += tex.InnerException.Message + "\r\n";
                msg += tex.InnerException.StackTrace;
                ParentForm.Log(msg);
            }
            catch (System.Exception ex)
            {
                ParentForm.Log(ex.Message);
            }
        }

        /// <summary>
        /// スクリプトを実行してresultを得る
        /// </summary>
        public bool Run(String ClassName, String MethodName, params object[] Parameters)
        {
            try
            {
                if (Engine == null)
                {
                    return false;
                }
                if (!Engine.Ready)
                {
                    ParentForm.Log(Engine.ErrorMessage);
                    return false;
                }

                // The method's return value is discarded; true only means the call completed
                // without throwing.
                Engine.InvokeStaticMethod(ClassName, MethodName, Parameters);

                return true;
            }
            catch (System.Reflection.TargetInvocationException tex)
            {
                // Same layout as in Set, e.g. a header line Foo.Main followed by the script's own
                // message and stack trace.
                string msg = string.Format("{0}.{1}\r\n", ClassName, MethodName);
                msg += tex.InnerException.Message + "\r\n";
                msg += tex.InnerException.StackTrace;
                ParentForm.Log(msg);
                
                return false;
            }
            catch (System.Exception ex)
            {
                ParentForm.Log(ex.Message);
                return false;
            }
        }
    }

    public class ScriptBase
    {
        /// <summary>
        /// Static, so a single value is shared by all code. Because SetStaticField walks base
        /// types, calling Set on any script class that derives from ScriptBase can assign it.
        /// </summary>
        public static Utility Util;
    }

}
