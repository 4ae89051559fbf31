// The tags that select the placement form of operator new, one for each part of the module.

namespace OpenJpeg
{
	internal struct __clr_placement_new_t
	{
	}
}

namespace JpegLs
{
	internal struct __clr_placement_new_t
	{
	}
}

namespace Ijg12
{
	internal struct __clr_placement_new_t
	{
	}
}

namespace Ijg16
{
	internal struct __clr_placement_new_t
	{
	}
}

namespace Ijg8
{
	internal struct __clr_placement_new_t
	{
	}
}
