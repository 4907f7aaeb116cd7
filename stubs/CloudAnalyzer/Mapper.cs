// Stand-in for the CloudAnalyzer mapping infrastructure (CloudAnalyzer.Common.Mapper,
// DataSources.Common.AutoMapper, EvraTro.DataSources.Mapper.Infrastructure), built on AutoMapper.
using System;
using System.Collections.Generic;
using AutoMapper;

namespace CloudAnalyzer.Common.Mapper
{
    public static class CaModelMapperFactory
    {
        public static CaModelMapperBuilder NewMapper() => new CaModelMapperBuilder();
    }

    /// <summary>Collects profiles, then builds one mapper over all of them.</summary>
    public class CaModelMapperBuilder
    {
        private readonly List<Type> _profiles = new List<Type>();

        public CaModelMapperBuilder AddProfile<TProfile>() where TProfile : Profile, new()
        {
            _profiles.Add(typeof(TProfile));
            return this;
        }

        public IMapper Build() => new MapperConfiguration(cfg => _profiles.ForEach(cfg.AddProfile)).CreateMapper();
    }
}

namespace DataSources.Common.AutoMapper
{
    public static class ResolutionContextExtensions
    {
        /// <summary>The item the caller passed under key in Map's options; default when there is none.</summary>
        public static T GetItem<T>(this ResolutionContext context, string key) =>
            context.Items.TryGetValue(key, out var value) ? (T)value : default(T);
    }
}

namespace EvraTro.DataSources.Mapper.Infrastructure
{
    /// <summary>
    /// Maps a source member to one TIntermediateDestination through the mapper's own map, and hands
    /// it on as the destination collection, so that one object fills a list member.
    /// </summary>
    public class IntermediateMappingResolver<TSource, TDestination, TIntermediateSource, TIntermediateDestination, TDestMember>
        : IMemberValueResolver<TSource, TDestination, TIntermediateSource, TDestMember>
    {
        public TDestMember Resolve(TSource source, TDestination destination, TIntermediateSource sourceMember,
            TDestMember destMember, ResolutionContext context)
        {
            var item = context.Mapper.Map<TIntermediateSource, TIntermediateDestination>(sourceMember);
            return (TDestMember)(object)new List<TIntermediateDestination> { item };
        }
    }
}
