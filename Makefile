export LD_LIBRARY_PATH := $(CURDIR)/stubs

test: stubs
	dotnet test tests

stubs:
	dpkg -s mono-devel socat >/dev/null 2>&1 || (apt-get update && apt-get install -y mono-devel socat)
	for s in kernel32; do gcc -shared -fPIC -o stubs/lib$$s.so stubs/$$s.c; done

.PHONY: test stubs
