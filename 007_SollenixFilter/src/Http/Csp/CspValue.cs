namespace Sollenix.Filter.Http.Csp
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using Sollenix.Commons.Utils;

    /// <summary>
    /// CSP value
    /// </summary>
    public class CspValue
    {
        private const string DEFAULT_DIRECTIVE = "default-src";
        private const string SCRIPT_DIRECTIVE = "script-src";
        private const string IMAGE_DIRECTIVE = "img-src";
        private const string FONT_DIRECTIVE = "font-src";
        private const string OBJECT_DIRECTIVE = "object-src";
        private const string STYLE_DIRECTIVE = "style-src";
        private const string CONNECT_DIRECTIVE = "connect-src";
        private const string CHILD_DIRECTIVE = "child-src";
        private const string FRAME_DIRECTIVE = "frame-src";
        public const string REPORT_URI = "report-uri";
        public const string UNSAFE_INLINE_INSTRUCTION = "'unsafe-inline'";
        public const string UNSAFE_EVAL_INSTRUCTION = "'unsafe-eval'";
        public const string SELF_INSTRUCTION = "'self'";
        public const string NONE_INSTRUCTION = "'none'";
        public const string DATA_INSTRUCTION = "data:";
        public const string STRICT_DYNAMIC_INSTRUCTION = "'strict-dynamic'";

        public const string META_HEADER = "http-equiv";
        public const string META_HEADER_CONTENT = "Content-Security-Policy";
        private readonly Dictionary<string, CspDirective> m_CspDirectives;

        /// <summary>
        /// Creates instance of CspValue from the response's header value
        /// </summary>
        /// <param name="header">Header value</param>
        public CspValue(string header)
        {
            try
            {
                var cspDirectives = Parse(header);
                // A directive name that appears twice makes ToDictionary throw, so the header is
                // rejected as unparsable.
                m_CspDirectives = cspDirectives.ToDictionary(directive => directive.DirectiveName);
            }
            catch (Exception ex)
            {
                throw new ArgumentException(string.Format("Cannot parse CSP from {0}", header), ex);
            }
        }

        /// <summary>
        /// Number of instructions parsed from the response's header value
        /// </summary>
        public int Count
        {
            get { return m_CspDirectives.Count; }
        }

        /// <summary>
        /// Gets instruction by its name
        /// </summary>
        /// <param name="directiveName">Directive to get</param>
        /// <returns>Directive value or null</returns>
        public CspInstructionsCollection GetInstructions(string directiveName)
        {
            if (m_CspDirectives.ContainsKey(directiveName))
            {
                return m_CspDirectives[directiveName].Instructions;
            }

            return null;
        }

        /// <summary>
        /// Sets or adds csp directive to the response value
        /// </summary>
        /// <param name="directiveName">Name of the directive</param>
        /// <param name="cspInstructions">Instruction condition</param>
        public void SetInstructions(string directiveName, CspInstructionsCollection cspInstructions)
        {
            // Setting a directive replaces any earlier instructions for that name.
            m_CspDirectives[directiveName] = new CspDirective(directiveName, cspInstructions);
        }

        /// <summary>
        /// Removes csp directive from the response value
        /// </summary>
        /// <param name="directiveName">Name of the csp directive</param>
        public void RemoveDirective(string directiveName)
        {
            m_CspDirectives.Remove(directiveName);
        }

        /// <summary>
        /// Csp directive property to control 'default-src'
        /// </summary>
        public CspInstructionsCollection DefaultSrc
        {
            get { return GetInstructions(DEFAULT_DIRECTIVE); }
        }

        /// <summary>
        /// Csp directive property to control 'font-src'
        /// </summary>
        public CspInstructionsCollection FontSrc
        {
            get { return GetInstructions(FONT_DIRECTIVE); }
        }

        /// <summary>
        /// Csp directive property to control 'script-src'
        /// </summary>
        public CspInstructionsCollection ScriptSrc
        {
            get { return GetInstructions(SCRIPT_DIRECTIVE); }
        }

        /// <summary>
        /// Csp directive property to control 'img-src'
        /// </summary>
        public CspInstructionsCollection ImgSrc
        {
            get { return GetInstructions(IMAGE_DIRECTIVE); }
        }

        /// <summary>
        /// Csp directive property to control 'Object-src'
        /// </summary>
        public CspInstructionsCollection ObjectSrc
        {
            get { return GetInstructions(OBJECT_DIRECTIVE); }
        }

        /// <summary>
        /// Csp directive property to control 'style-src'
        /// </summary>
        public CspInstructionsCollection StyleSrc
        {
            get { return GetInstructions(STYLE_DIRECTIVE); }
        }

        /// <summary>
        /// Csp directive property to control 'connect-src'
        /// </summary>
        public CspInstructionsCollection ConnectSrc
        {
            get { return GetInstructions(CONNECT_DIRECTIVE); }
        }

        /// <summary>
        /// Csp directive property to control 'child-src'
        /// </summary>
        public CspInstructionsCollection ChildSrc
        {
            get { return GetInstructions(CHILD_DIRECTIVE); }
        }

        /// <summary>
        /// Csp directive property to control 'frame-src'
        /// </summary>
        public CspInstructionsCollection FrameSrc
        {
            get { return GetInstructions(FRAME_DIRECTIVE); }
        }

        /// <summary>
        /// Serializes the value into a valid Response header string
        /// </summary>
        /// <returns>Response header string</returns>
        public string Serialize()
        {
            var builder = new StringBuilder();
            int index = 1;

            foreach (var pair in m_CspDirectives)
            {
                // Every directive is written with a leading space, so for example "script-src
                // 'self'" comes out as " script-src 'self'".
                builder.Append(" ");
                builder.Append(pair.Value.DirectiveName);
                builder.Append(" ");
                builder.Append(string.Join(" ", pair.Value.Instructions));

                if (index != m_CspDirectives.Count)
                {
                    builder.Append(";");
                }

                index++;
            }

            return builder.ToString();
        }

        /// <summary>
        /// Parses csp header value into string
        /// </summary>
        /// <param name="header">Csp value</param>
        private static List<CspDirective> Parse(string header)
        {
            var cspDirectives = new List<CspDirective>();

            if (string.IsNullOrWhiteSpace(header))
            {
                return cspDirectives;
            }

            // Empty and whitespace-only segments are dropped, so "a b;;" gives a single directive.
            var directives = header.Split(new[] { ';' }).ToList();
            var clearedDirectives = directives.Where(x => !String.IsNullOrEmpty(x) && !String.IsNullOrWhiteSpace(x)).ToList();

            foreach (var directive in clearedDirectives)
            {
                var trimmedDirective = directive.TrimStart(' ');
                // Only spaces separate tokens here; tabs stay inside the tokens.
                var parts = trimmedDirective.Split(' ').Where(x => !String.IsNullOrEmpty(x)).ToList();
                var name = parts.FirstOrDefault();
                if (name == null)
                {
                    throw new ArgumentException("Invalid directive without a name");
                }

                var instr = parts.Skip(1).ToList();
                cspDirectives.Add(new CspDirective(name, new CspInstructionsCollection(instr)));
            }

            return cspDirectives;
        }
    }

    /// <summary>
    /// CSP instructions collection
    /// </summary>
    public class CspInstructionsCollection : IEnumerable<string>
    {
        /// <summary>
        /// Instructions
        /// </summary>
        public List<string> Instructions { get; set; }

        /// <summary>
        /// Create a new instance of CspInstructionCollection parse the  CSP instruction.
        /// </summary>
        /// <param name="instructions">List of string for CSP instruction.</param>
        public CspInstructionsCollection(List<string> instructions)
        {
            Instructions = instructions;
        }

        /// <summary>
        /// AddInstruction into CspInstructions.
        /// </summary>
        /// <param name="instruction">The instruction we want add into Csp instruction.</param>
        public void AddInstruction(string instruction)
        {
            // Instructions are kept unique, and the comparison is exact and case-sensitive.
            if (Instructions.Contains(instruction))
            {
                // If the instruction already exit, we won't add it again.
                return;
            }
            Instructions.Add(instruction);
        }

        /// <summary>
        /// RemoveInstruction from CspInstructions.
        /// </summary>
        /// <param name="instruction">The instruction we want remove from Csp instruction.</param>
        public void RemoveInstruction(string instruction)
        {
            if (!Instructions.Contains(instruction))
            {
                // If the instruction doesn't exit, we don't need to remove it.
                return;
            }
            Instructions.Remove(instruction);
        }

        /// <summary>
        /// The value of HasNonceOrShaInstruction indicate the current response header exits nonce-... or sha-... instruction.
        /// </summary>
        public bool HasNonceOrShaInstruction
        {
            get
            {
                foreach (var instruction in Instructions)
                {
                    // Only the 'nonce-' and 'sha256-' prefixes are detected; other hash algorithms
                    // are not.
                    if (StringUtils.Contains(instruction, "'nonce-") || StringUtils.Contains(instruction, "'sha256-"))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        /// <summary>
        /// The value of HasStrictDynamicInstructions indicate the current response header exits strict-dynamic instruction.
        /// </summary>
        public bool HasStrictDynamicInstructions
        {
            get
            {
                foreach (var instruction in Instructions)
                {
                    if (StringUtils.Contains(instruction, CspValue.STRICT_DYNAMIC_INSTRUCTION))
                    {
                        return true;
                    }
                }

                return false;
            }
        }

        public IEnumerator<string> GetEnumerator()
        {
            return Instructions.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>
    /// Csp directive that has directive name and directive value (can have multiple values).
    /// </summary>
    public class CspDirective
    {
        /// <summary>
        /// Create a new instance of CspDirective with directive name and its instructions.
        /// </summary>
        /// <param name="directiveName">Directive name, includes default-src, script-src etc.</param>
        /// <param name="instructions">Instructions that belong to be directive.</param>
        public CspDirective(string directiveName, CspInstructionsCollection instructions)
        {
            DirectiveName = directiveName;
            Instructions = instructions;
        }

        /// <summary>
        /// "default-src" 
        /// "script-src"
        /// "img-src"
        /// "font-src"
        /// "object-src"
        /// "style-src" 
        /// "connect-src" 
        /// "child-src"
        /// "frame-src" 
        /// </summary>
        public string DirectiveName { get; private set; }

        /// <summary>
        /// Instructions that contain by the current directive
        /// </summary>
        public CspInstructionsCollection Instructions { get; private set; }
    }
}
