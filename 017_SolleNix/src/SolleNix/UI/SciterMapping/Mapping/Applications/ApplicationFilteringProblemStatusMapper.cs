namespace Sollenix.UI.SciterMapping.Mapping.Applications
{
    using Sollenix.Commons.Mapping;

    using SolleNix.Sciter.Types;
    using SolleNix.Utils.HashUtils;

    using G = Sollenix.Global.Model.Protobuf;

    /// <summary>
    /// The mapper to get <see cref="ApplicationFilteringProblemStatus" /> from <see cref="G.ApplicationFilteringProblemStatus" /> and back.
    /// </summary>
    [CreatesMappingFor(typeof(G.ApplicationFilteringProblemStatus), typeof(ApplicationFilteringProblemStatus))]
    [SupportedVersionHash(-65111369)]
    public class ApplicationFilteringProblemStatusMapper
        : MapperBase<G.ApplicationFilteringProblemStatus, ApplicationFilteringProblemStatus>
    {
        /// <summary>
        /// The mapper to get <see cref="ProblemInfo" /> from <see cref="G.ProblemInfo" /> and back.
        /// </summary>
        private readonly IMapper<G.ProblemInfo, ProblemInfo> m_ProblemInfoMapper;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationFilteringProblemStatusMapper" /> class.
        /// </summary>
        /// <param name="problemInfoMapper">The mapper to get <see cref="ProblemInfo" /> from <see cref="G.ProblemInfo" /> and back.</param>
        public ApplicationFilteringProblemStatusMapper(
            IMapper<G.ProblemInfo, ProblemInfo> problemInfoMapper)
        {
            // One mapper handles both directions of ProblemInfo.
            this.m_ProblemInfoMapper = problemInfoMapper;
        }

        /// <summary>
        /// Maps the source of <see cref="G.ApplicationFilteringProblemStatus" /> to <see cref="ApplicationFilteringProblemStatus" />.
        /// </summary>
        /// <param name="source">The source object to map.</param>
        /// <param name="target">The destination object to map.</param>
        protected override void MapInternal(G.ApplicationFilteringProblemStatus source, ApplicationFilteringProblemStatus target)
        {
            // A missing route problem stays null rather than becoming an empty ProblemInfo, so the
            // screen can tell "no problem" from "problem with empty fields".
            target.RouteProblem = source.RouteProblem != null ? this.m_ProblemInfoMapper.Map(source.RouteProblem) : null;
            // The filter problem follows the same rule: null in, null out, mapped independently of
            // the route problem.
            target.FilterProblem = source.FilterProblem != null ? this.m_ProblemInfoMapper.Map(source.FilterProblem) : null;
        }

        /// <summary>
        /// Maps the source of <see cref="ApplicationFilteringProblemStatus" /> to <see cref="G.ApplicationFilteringProblemStatus" />.
        /// </summary>
        /// <param name="source">The source object to map.</param>
        /// <param name="target">The destination object to map.</param>
        protected override void MapInternal(ApplicationFilteringProblemStatus source, G.ApplicationFilteringProblemStatus target)
        {
            // On the way back the same null rule applies, so a cleared problem on screen is
            // written as null to the service model.
            target.RouteProblem = source.RouteProblem != null ? this.m_ProblemInfoMapper.Map(source.RouteProblem) : null;
            // Each problem is mapped on its own, so one null problem never hides the other.
            target.FilterProblem = source.FilterProblem != null ? this.m_ProblemInfoMapper.Map(source.FilterProblem) : null;
        }
    }
}
