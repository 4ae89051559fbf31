// The tags that select the placement form of operator new, one for each part of the module.

namespace n
{
	internal struct __clr_placement_new_t
	{
	}
}

namespace l
{
	internal struct __clr_placement_new_t
	{
	}
}

namespace j
{
	internal struct __clr_placement_new_t
	{
	}
}

namespace f
{
	internal struct __clr_placement_new_t
	{
	}
}

namespace d
{
	internal struct __clr_placement_new_t
	{
	}
}
